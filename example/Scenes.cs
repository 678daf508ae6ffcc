/*
 * Builds each scene in code and registers one builder per scene name with Host, so loading a name
 * runs its builder, and the scripts get their references through public fields set here. Small
 * helpers make named objects under a parent, renderers, labels, box colliders and buttons whose
 * onClick calls a method of a script on the same object. Objects handed to Host.Prefab leave the
 * scene and serve as templates: the house, the pickups, the obstacle, the tower, the door and the
 * collision particles.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The scenes dr02 (menu), dr01 (normal game) and dr03 (pro game), built in code as the scene
/// assets would hold them, with only what the scripts look up. Art is blank; sizes and colours
/// are plain placeholder values.
/// </summary>
public static class Scenes {

	/// <summary>
	/// Names must match those passed to Host.LoadScene; registering a name again replaces its
	/// builder, and Host.Reset empties the registry, so this runs again after each reset.
	/// </summary>
	public static void Register () {
		Host.RegisterScene ("dr02", BuildMenu);
		Host.RegisterScene ("dr01", () => BuildGame (false));
		Host.RegisterScene ("dr03", () => BuildGame (true));
	}

	/// <summary>
	/// Parenting with worldPositionStays false and then setting localPosition makes x, y and z
	/// relative to the parent, or world values without one; door_left at z 12.45 sits 12.45 units
	/// from its door's origin.
	/// </summary>
	static GameObject Obj (string name, Transform parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject go = new GameObject (name);
		if (parent != null) go.transform.SetParent (parent, false);
		go.transform.localPosition = new Vector3 (x, y, z);
		return go;
	}

	/// <summary>
	/// Each call gives a new material, so a colour set on one renderer's material only reaches
	/// others given that same instance, as with the lamps and trails below.
	/// </summary>
	static Material Mat () => new Material (Shader.Find ("Standard"));

	static T Renderer<T> (GameObject go, params Material[] materials) where T : Renderer, new() {
		T r = go.AddComponent<T> ();
		r.sharedMaterials = materials;
		return r;
	}

	static Text Label (string name, Transform parent, string text) {
		Text t = Obj (name, parent).AddComponent<Text> ();
		t.text = text;
		return t;
	}

	static BoxCollider Box (GameObject go, Vector3 center, Vector3 size, bool trigger) {
		BoxCollider b = go.AddComponent<BoxCollider> ();
		b.center = center;
		b.size = size;
		b.isTrigger = trigger;
		return b;
	}

	// A button whose onClick calls a method of a script on the same object.
	static T Button<T> (string name, Transform parent, System.Func<T, UnityAction> method, bool active = true) where T : MonoBehaviour, new() {
		GameObject go = Obj (name, parent);
		go.AddComponent<Image> ();
		T script = go.AddComponent<T> ();
		// method receives the script just added, so m => m.audioMute binds that instance's
		// audioMute to this button.
		go.AddComponent<Button> ().onClick.AddListener (method (script));
		// Deactivation comes last, after every component exists; Host.Click finds a hidden button
		// but returns false while it stays inactive.
		go.SetActive (active);
		return script;
	}

	static void Audio<T> (string name) where T : MonoBehaviour, new() {
		GameObject go = Obj (name);
		go.AddComponent<AudioSource> ();
		go.AddComponent<T> ();
	}

	/// <summary>
	/// Strut buttons read these colours in order and LED buttons in reverse, so slot 0 gets the
	/// grey for its strut and the yellow for its LED.
	/// </summary>
	static readonly Color[] onSale = { new Color (0.8f, 0.8f, 0.8f), new Color (1, 0.2f, 0.2f), new Color (0.2f, 1, 0.2f), new Color (0.2f, 0.4f, 1), new Color (1, 0.9f, 0.2f) };

	static void BuildMenu () {
		GameObject canvas = Obj ("menu_canvas");
		canvas.tag = "dr_menucanvas";
		canvas.AddComponent<Canvas> ();
		Transform c = canvas.transform;
		Button<MenuButtonClick> ("button_sound", c, m => m.audioMute);
		Obj ("Image", c.Find ("button_sound")).AddComponent<Image> ();
		// Setting localPosition after Button moves the object from the zero position Obj gave it,
		// putting the two start buttons at x -300 and 300.
		Button<MenuButtonClick> ("button_start_scene1", c, m => m.startGameNoob).transform.localPosition = new Vector3 (-300, 100, 0);
		Button<MenuButtonClick> ("button_start_scene2", c, m => m.startGamePro).transform.localPosition = new Vector3 (300, 100, 0);
		Button<MenuButtonClick> ("button_refit", c, m => m.refit);
		Button<MenuButtonClick> ("button_rank", c, m => m.rank);
		Button<MenuButtonClick> ("button_rate", c, m => m.rate);
		Button<MenuButtonClick> ("button_share", c, m => m.share);
		Button<MenuButtonClick> ("button_noads", c, m => m.noads);
		GameObject giftNewA = Button<MenuButtonClick> ("button_giftnewa", c, m => m.giftNewA, false).gameObject;

		GameObject refit = Obj ("refit_panel", c);
		Button<MenuButtonClick> ("button_gift", refit.transform, m => m.gift, false);
		Button<MenuButtonClick> ("button_close", refit.transform, m => m.closeRefit);
		for (int i = 0; i < 2; i++)
			Button<MenuButtonClick> ("Button_bigstunt_" + i, refit.transform, m => m.bigStuntsButtonClick, false);
		// The chain gives the path refit_panel/Scroll View/Viewport/Content for the price buttons.
		Transform content = Obj ("Content", Obj ("Viewport", Obj ("Scroll View", refit.transform).transform).transform).transform;
		for (int i = 0; i < 2; i++) RefitButton ("Button_stunt_" + i, content, 50 * (i + 1), Color.white, m => m.stuntsButtonClick);
		// Each of the five slots adds four buttons priced 30 * i, so prices run 0, 30, 60, 90 and
		// 120, and Content ends with 22 buttons counting the two stunts priced 50 and 100.
		for (int i = 0; i < 5; i++) {
			RefitButton ("Button_bodycolour_" + i, content, 30 * i, Color.white, m => m.bodyColoursButtonClick);
			RefitButton ("Button_propcolour_" + i, content, 30 * i, Color.white, m => m.propellerColoursButtonClick);
			RefitButton ("Button_strutcolour_" + i, content, 30 * i, onSale[i], m => m.strutColoursButtonClick);
			RefitButton ("Button_ledcolour_" + i, content, 30 * i, onSale[4 - i], m => m.ledColoursButtonClick);
		}
		// The panel is hidden only after its subtree is built, so every child exists but none can
		// be clicked until something activates refit_panel.
		refit.SetActive (false);

		GameObject drone = Obj ("drone", null, 0, 20, 0);
		drone.tag = "dr_drone";
		Renderer<MeshRenderer> (Obj ("Plane", drone.transform), Mat (), Mat ());
		Renderer<MeshRenderer> (Obj ("Cylinder.001", drone.transform), Mat ());
		Material lamp = Mat ();
		foreach (string side in new[] { "deng_left", "deng_right" }) {
			GameObject d = Obj (side, drone.transform);
			Renderer<MeshRenderer> (d, lamp);
			d.AddComponent<Light> ();
		}
		Material trail = Mat ();
		Renderer<TrailRenderer> (Obj ("trail_left", drone.transform), trail);
		Renderer<TrailRenderer> (Obj ("trail_right", drone.transform), trail);
		MenuDroneMove move = drone.AddComponent<MenuDroneMove> ();
		move.goHouse = House (false);
		move.houseColor = new Color (0.6f, 0.7f, 0.8f);
		move.startText = Label ("startText", c, "TAP TO START").gameObject;
		move.hscoreValHard = Label ("hscoreValHard", c, "0");
		move.hscoreValNormal = Label ("hscoreValNormal", c, "0");
		move.hscoreValEasy = Label ("hscoreValEasy", c, "0");
		move.gemVal = Label ("gemVal", c, "0");
		SetColours (move);
		move.refitPanel = refit;
		move.buttonGiftNewA = giftNewA;

		GameObject cam = Obj ("camera", null, -30, 25, -20);
		cam.AddComponent<Camera> ();
		cam.AddComponent<MenuCameraFollow> ().drone = drone;
		Audio<AudioFX> ("audio_fx");
	}

	/// <summary>
	/// The Button type argument is inferred from method as MenuButtonClick; each refit button
	/// carries a price label, a gem icon and a hidden selected mark as children.
	/// </summary>
	static void RefitButton (string name, Transform parent, int price, Color colour, System.Func<MenuButtonClick, UnityAction> method) {
		GameObject b = Button (name, parent, method).gameObject;
		b.GetComponent<Button> ().colors = new ColorBlock { normalColor = colour };
		Label ("price", b.transform, price.ToString ());
		Obj ("gem_icon", b.transform).AddComponent<Image> ();
		GameObject mark = Obj ("selected", b.transform);
		mark.AddComponent<Image> ();
		mark.SetActive (false);
	}

	static void SetColours (MenuDroneMove m) {
		m.gemValColorA = new Color (0.2f, 1, 0.2f);
		m.gemValColorB = new Color (1, 0.2f, 0.2f);
		m.textNormalColor = Color.white;
		m.buttonDarkColor = Color.gray;
		m.buttonLightColor = Color.white;
	}

	// Child 0 holds the house material; in the game a floor (top at y 0) and a roof span its 1000
	// units of x.
	static GameObject House (bool solid) {
		GameObject house = Obj ("house");
		house.tag = "dr_house";
		Renderer<MeshRenderer> (Obj ("house_body", house.transform), Mat ()).sharedMaterial.color = Color.gray;
		if (solid) {
			// The floor, centred at y -0.5 with height 1, covers y -1 to 0; the roof, centred at
			// 62.5, covers 62 to 63, so the space between is 62 high, the height of the door
			// panels.
			Box (house, new Vector3 (0, -0.5f, 0), new Vector3 (1000, 1, 100), false);
			Box (house, new Vector3 (0, 62.5f, 0), new Vector3 (1000, 1, 100), false);
		}
		return Host.Prefab (house);
	}

	/// <summary>
	/// The callback adds the pickup's script before Prefab takes the object out of the scene, so
	/// the script is part of the template; each pickup is a 6-unit trigger cube.
	/// </summary>
	static GameObject Pickup (string name, string tag, System.Action<GameObject> script) {
		GameObject go = Obj (name);
		go.tag = tag;
		Box (go, Vector3.zero, new Vector3 (6, 6, 6), true);
		script (go);
		return Host.Prefab (go);
	}

	static void BuildGame (bool pro) {
		Audio<AudioFX> ("audio_fx");
		Audio<AudioDrone> ("audio_drone");
		// With y 0.5 and a box 1 high, the drone's bottom is at y 0, resting on the base floor
		// whose top is at y 0.
		GameObject drone = Obj ("drone", null, 0, 0.5f, 0);
		// A 90-degree turn about y points the drone's local z axis along world +x, the axis along
		// which the house spans 1000 units.
		drone.transform.rotation = Quaternion.Euler (0, 90, 0);
		drone.AddComponent<Rigidbody> ().mass = 8;
		Box (drone, Vector3.zero, new Vector3 (3, 1, 3), false);
		DroneControls controls = pro ? drone.AddComponent<DroneControlsPro> () : drone.AddComponent<DroneControls> ();
		DroneFlying flying = drone.AddComponent<DroneFlying> ();
		Renderer<MeshRenderer> (Obj ("blades", drone.transform), Mat ());
		Renderer<MeshRenderer> (Obj ("Plane", drone.transform), Mat (), Mat ()).gameObject.AddComponent<DronePlaneUpdate> ();
		Renderer<TrailRenderer> (Obj ("trail", drone.transform), Mat ()).gameObject.AddComponent<DroneTrailUpdate> ();
		Material lamp = Mat ();
		lamp.SetColor ("_EmissionColor", new Color (0.2f, 0.6f, 1));
		foreach (string side in new[] { "deng_left", "deng_right" }) {
			GameObject d = Obj (side, drone.transform);
			Renderer<MeshRenderer> (d, lamp);
			d.AddComponent<Light> ();
		}
		Camera front = Obj ("front_camera", drone.transform).AddComponent<Camera> ();
		Obj ("boost_left", drone.transform).SetActive (false);
		Obj ("boost_right", drone.transform).SetActive (false);

		GameObject spawnerObject = Obj ("spawner");
		ObjectSpawner spawner = spawnerObject.AddComponent<ObjectSpawner> ();
		GameObject floor = Obj ("base");
		// The base floor spans x and z from -50 to 50, with its top at y 0.
		Box (floor, new Vector3 (0, -0.5f, 0), new Vector3 (100, 1, 100), false);
		GameObject house = House (true);
		// One copy of the house prefab at x 450 covers x -50 to 950, starting where the base floor
		// does; the prefab itself also goes to the spawner.
		Object.Instantiate (house, new Vector3 (450, 0, 0), Quaternion.identity);

		GameObject cam = Obj ("camera", null, -8, 1.5f, 0);
		cam.AddComponent<Camera> ();
		CameraFollow follow = cam.AddComponent<CameraFollow> ();
		cam.AddComponent<FPSDisplay> ();

		Transform canvas = Obj ("Canvas").transform;
		GameObject menu = Obj ("canvas_menu", canvas);
		Label ("title", menu.transform, "MENU");
		// Slot 10 stays null until button_donotshow is built under tutorial_panel (slot 8), so the
		// foreach below must run after it is filled.
		ButtonClick[] clicks = {
			Button<ButtonClick> ("button_resume", menu.transform, b => b.resume),
			Button<ButtonClick> ("button_restart", menu.transform, b => b.restart),
			Button<ButtonClick> ("button_home", menu.transform, b => b.backHome),
			Button<ButtonClick> ("button_rank", menu.transform, b => b.rank),
			Button<ButtonClick> ("button_rate", menu.transform, b => b.rate),
			Button<ButtonClick> ("button_share", menu.transform, b => b.share),
			Button<ButtonClick> ("button_pause", canvas, b => b.pause),
			Button<ButtonClick> ("button_camera", canvas, b => b.switchCamera),
			Button<ButtonClick> ("tutorial_panel", canvas, b => b.closeTutorial),
			Button<ButtonClick> ("tips_panel", canvas, b => b.closeTips, false),
			null
		};
		clicks[10] = Button<ButtonClick> ("button_donotshow", clicks[8].transform, b => b.doNotShowTutorial);
		// Hiding the tutorial panel after adding its child also hides button_donotshow, which
		// stays inactive in hierarchy until the panel is shown.
		clicks[8].gameObject.SetActive (false);
		Label ("final_score", menu.transform, "0").gameObject.SetActive (false);
		menu.SetActive (false);
		GameObject share = Obj ("share_score_panel", canvas);
		Label ("share_scoreval", share.transform, "0");
		share.SetActive (false);
		foreach (ButtonClick b in clicks) {
			b.canvasMenu = menu;
			b.goCamera = cam;
			b.goDrone = drone;
		}
		Text camVal = Label ("camVal", clicks[7].transform, "2");

		controls.goEmpty = spawnerObject;
		controls.buttonCamera = clicks[7].GetComponent<Button> ();
		// Only the pro scene gets the controller panel with two sticks, each a base holding a ball
		// image; the cast is valid because pro created a DroneControlsPro.
		if (pro) {
			Transform panel = Obj ("controller_panel", canvas).transform;
			foreach (string stick in new[] { "stick_left", "stick_right" })
				Obj ("ball", Obj ("base", Obj (stick, panel).transform).transform).AddComponent<Image> ();
			((DroneControlsPro)controls).controllerPanel = panel.gameObject;
		}

		GameObject collpart = Obj ("collpart");
		collpart.AddComponent<ParticleSystem> ().duration = 1.5f;
		collpart.AddComponent<CollpartUpdate> ();
		flying.goCollpart = Host.Prefab (collpart);
		flying.canvasMenu = menu;
		flying.goCamera = cam;
		flying.goEmpty = spawnerObject;
		flying.iconBattery = Obj ("iconBattery", canvas).AddComponent<Image> ();
		flying.batteryColorN = Color.white;
		flying.batteryColorY = new Color (1, 0.9f, 0.2f);
		flying.batteryColorR = new Color (1, 0.2f, 0.2f);

		follow.drone = drone;
		follow.goEmpty = spawnerObject;
		follow.frontCamera = front;
		follow.camVal = camVal;

		spawner.goDrone = drone;
		spawner.goBase = floor;
		spawner.goHouse = house;
		spawner.goGem = Pickup ("gem", "dr_gem", g => g.AddComponent<GemUpdate> ());
		spawner.goProps = new[] {
			Pickup ("battery", "dr_battery", g => g.AddComponent<BatteryUpdate> ()),
			Pickup ("gear", "dr_gear", g => g.AddComponent<GearUpdate> ()),
			Pickup ("align_a", "dr_aligna", g => g.AddComponent<AlignUpdate> ()),
			Pickup ("align_b", "dr_alignb", g => g.AddComponent<AlignUpdate> ()),
			Obstacle ()
		};
		spawner.goTower = Tower ();
		spawner.goDoor = Door ();
		spawner.houseColors = new[] { new Color (0.6f, 0.65f, 0.7f), new Color (0.7f, 0.6f, 0.5f) };
		spawner.scoreVal = Label ("scoreVal", canvas, "0");
		spawner.hscoreVal = Label ("hscoreVal", canvas, "0");
		spawner.gemVal = Label ("gemVal", canvas, "0");
		spawner.scoreNow = Label ("scoreNow", canvas, "");
		spawner.scoreNowColorA = new Color (0.2f, 1, 0.2f);
		spawner.scoreNowColorB = new Color (1, 0.2f, 0.2f);
		spawner.textNormalColor = Color.white;
		spawner.gemValColorA = new Color (0.2f, 1, 0.2f);
		spawner.gemValColorB = new Color (1, 0.2f, 0.2f);
		// Both panels given to the spawner start hidden: the tutorial once its button was added,
		// the tips from creation.
		spawner.goTutorial = clicks[8].gameObject;
		spawner.goTips = clicks[9].gameObject;
	}

	static GameObject Obstacle () {
		GameObject go = Obj ("obstacle");
		Box (go, Vector3.zero, new Vector3 (4, 4, 4), false);
		Obj ("spinner", go.transform);
		go.AddComponent<ObstacleUpdate> ();
		return Host.Prefab (go);
	}

	// Middle: under the wires (y 0 to 40); top: above them (y 45 up); left and right: beside the
	// pylon, which only the pro mode's sideways flight reaches.
	static GameObject Tower () {
		GameObject go = Obj ("tower");
		go.tag = "dr_tower";
		TowerUpdate t = go.AddComponent<TowerUpdate> ();
		// Middle and top are 16 wide in z, from -8 to 8; the top box ends at y 99, and nothing
		// covers y 40 to 45.
		t.colliderMiddle = Box (go, new Vector3 (0, 20, 0), new Vector3 (4, 40, 16), true);
		t.colliderTop = Box (go, new Vector3 (0, 72, 0), new Vector3 (4, 54, 16), true);
		// The side zones run z 8 to 30 and -30 to -8, edge to edge with the middle, and cover y 0
		// to 72.
		t.colliderLeft = Box (go, new Vector3 (0, 36, 19), new Vector3 (4, 72, 22), true);
		t.colliderRight = Box (go, new Vector3 (0, 36, -19), new Vector3 (4, 72, 22), true);
		return Host.Prefab (go);
	}

	// Two panels close the corridor and slide apart to z ±24.9.
	static GameObject Door () {
		GameObject go = Obj ("door");
		go.AddComponent<DoorUpdate> ();
		// Each panel is 24.9 wide and centred at z ±12.45, so closed they meet at z 0 and together
		// span -24.9 to 24.9; at 62 high from y 0 they reach the house roof's underside.
		Box (Obj ("door_left", go.transform, 0, 0, 12.45f), new Vector3 (0, 31, 0), new Vector3 (2, 62, 24.9f), false);
		Box (Obj ("door_right", go.transform, 0, 0, -12.45f), new Vector3 (0, 31, 0), new Vector3 (2, 62, 24.9f), false);
		return Host.Prefab (go);
	}
}

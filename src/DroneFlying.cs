/*
 * Handles the drone's pickups, tower scoring, crashes, battery drain and the end of a run. Start
 * publishes the drone through the static DRONE, counts runs in PlayerPrefs, and starts a coroutine
 * that removes one battery unit per interval. Trigger contacts add gems, battery, alignment flags,
 * a timed speed-up or tower scores. Hard or tilted collisions, an empty battery and a negative
 * score all lead to gameOver, which saves scores, sets PLAYER_STATUS to 3 and shows the menu after
 * a delay. Static fields share this state with the control classes and ObjectSpawner.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class DroneFlying : MonoBehaviour
{
	/// <summary>
	/// Static handle to the drone, set in Start.
	/// </summary>
	public static GameObject DRONE;
	/// <summary>
	/// Instance ID of the last tower entered; another collider of that same tower scores nothing
	/// until a different tower is entered.
	/// </summary>
	int instanceID;

	public GameObject goCollpart;
	public GameObject canvasMenu;
	public GameObject goCamera;
	
	public GameObject goEmpty;
	ObjectSpawner objectSpawner;

	public Image iconBattery;

	/// <summary>
	/// Furthest x reached in this run, reset in Start and raised in FixedUpdate.
	/// </summary>
	public static float drone_max_pos_x;

	/// <summary>
	/// Speed worth one score level when passing a tower middle: a seventh of DRONE_MAX_SPEED as it
	/// is at Start, so 200 gives about 28.6.
	/// </summary>
	float crossTowerSpeedPer;
	
	/// <summary>
	/// Battery units, kept in 0..6 and reset to 6 in Start.
	/// </summary>
	public static int DRONE_BATTERY = 6;

	public static float DRONE_BATTERY_TIME = 20;//s

	public Color batteryColorN;
	public Color batteryColorY;
	public Color batteryColorR;

	IEnumerator batteryCoroutine;
	IEnumerator speedupCoroutine;


	/// <summary>
	/// Runs started, stored in PlayerPrefs; every gameTimesCountPer-th run loads an interstitial in
	/// Start and shows it in showMenu.
	/// </summary>
	public static int gameTimesCount;

	public static int gameTimesCountPer = 3;

	/// <summary>
	/// Loaded once from hud_text and shared by all instances; battery icons are looked up by sprite
	/// name.
	/// </summary>
	static Sprite[] hudTextures;
	
	// Use this for initialization
	void Start ()
	{
		DRONE = gameObject;
		drone_max_pos_x = 0f;

		DRONE_BATTERY = 6;

		if (DroneControls.PLAYER_SCRENE == 1) {
			//keep z
			GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezePositionZ;
		}
		
		objectSpawner = goEmpty.GetComponent<ObjectSpawner> ();
		crossTowerSpeedPer = DroneControls.DRONE_MAX_SPEED / 7;

		gameTimesCount = PlayerPrefs.GetInt ("dr_prefs_gametimescount", 0);
		gameTimesCount++;
		PlayerPrefs.SetInt ("dr_prefs_gametimescount", gameTimesCount);
		if (gameTimesCount % gameTimesCountPer == 0) {
			MenuButtonClick.loadAdInterstitial ();
		}

		if (DroneFlying.hudTextures == null) {
			DroneFlying.hudTextures = Resources.LoadAll<Sprite> ("hud_text");
		}
		
		batteryCoroutine = useBattery ();
		StartCoroutine(batteryCoroutine);
	}

	void FixedUpdate ()
	{
		if (transform.position.x > DroneFlying.drone_max_pos_x) {
			DroneFlying.drone_max_pos_x = transform.position.x;
		}
	}

	void OnTriggerEnter (Collider col)
	{
		// After game over, no pickup or tower counts.
		if (DroneControls.PLAYER_STATUS == 3)
			return;
		if (col.gameObject.tag == "dr_gem") {
			AudioFX.getGemSound ();
			objectSpawner.addGem (1, true);
			objectSpawner.addScore (1);
			Destroy (col.gameObject);
		} else if (col.gameObject.tag == "dr_battery") {
			AudioFX.getPropSound ();
			addBattery (1);
			Destroy (col.gameObject);
		} else if (col.gameObject.tag == "dr_gear") {
			AudioFX.getPropSound ();
			
			// Gear speed-up: children 6 and 7 are shown and thrust, top speed and slowdown are
			// raised for 20 s; another gear restarts the timer.
			transform.GetChild (6).gameObject.SetActive (true);
			transform.GetChild (7).gameObject.SetActive (true);
			// Scheme 3 scales DRONE_FLY_FORCE_PER because DroneControlsPro recomputes
			// DRONE_FLY_FORCE from the stick every step; other schemes set the force directly.
			if (DroneControls.PLAYER_SCRENE == 3) {
				DroneControlsPro.DRONE_FLY_FORCE_PER = 3.015873f;
			}
			else {
				DroneControls.DRONE_FLY_FORCE = 380f;
			}
			DroneControls.DRONE_MAX_SPEED = 50 * 6;
			DroneControls.DRONE_SLOWDOWN_SPEED = 0.98f;
			
			if (speedupCoroutine != null)
				StopCoroutine (speedupCoroutine);
			speedupCoroutine = speedupOver ();
			StartCoroutine (speedupCoroutine);
			
			Destroy (col.gameObject);
		} else if (col.gameObject.tag == "dr_aligna") {
			AudioFX.getPropSound ();
			ObjectSpawner.needAlignA = true;
			Destroy (col.gameObject);
		} else if (col.gameObject.tag == "dr_alignb") {
			AudioFX.getPropSound ();
			ObjectSpawner.needAlignB = true;
			Destroy (col.gameObject);
		}
		else if (col.gameObject.tag == "dr_tower") {
			// The middle collider scores a level of 1 to 7 by speed, so speed 100 at 28.6 per
			// level gives 3. The top collider, and in scheme 3 the side colliders, cost 5 points.
			if (instanceID != col.gameObject.GetInstanceID ()) {
				if (col == col.gameObject.GetComponent<TowerUpdate> ().colliderMiddle) {
					int lvl = (int)(gameObject.GetComponent<Rigidbody> ().velocity.magnitude / crossTowerSpeedPer);
					lvl = Mathf.Max (1, Mathf.Min (7, lvl));
					AudioFX.towerSound (lvl - 1);
					objectSpawner.addScore (lvl);
				} else if (col == col.gameObject.GetComponent<TowerUpdate> ().colliderTop) {
					AudioFX.towerMissedSound ();
					objectSpawner.addScore (-5);
				}
				else if (DroneControls.PLAYER_SCRENE == 3) {
					if (col == col.gameObject.GetComponent<TowerUpdate> ().colliderLeft || col == col.gameObject.GetComponent<TowerUpdate> ().colliderRight) {
						AudioFX.towerMissedSound ();
						objectSpawner.addScore (-5);
					}
				}
			}
			instanceID = col.gameObject.GetInstanceID ();
			
			// A negative score ends the run and is shown as OUT.
			if (ObjectSpawner.SCORE_VAL < 0) {
				AudioDrone.droneStopSound ();
				AudioFX.stopLoopSound ();
				AudioFX.nobatterySound ();
				
				gameOver ();
			}
		}
	}
	void OnCollisionEnter (Collision col)
	{
		// A hit counts as a crash when faster than 30, with pitch beyond ±12 degrees, with roll
		// beyond ±30 degrees, or against an object whose name starts with door.
		if (col.relativeVelocity.magnitude > 30f || (transform.rotation.eulerAngles.x > 12 && transform.rotation.eulerAngles.x < 348) || (transform.rotation.eulerAngles.z > 30 && transform.rotation.eulerAngles.z < 330) || col.gameObject.name.StartsWith ("door")) 
		{
			ContactPoint hitPoint = col.contacts [0];

			Vector3 spinVector = GetComponent<Rigidbody>().angularVelocity;
			// The hit is ignored when the spin axis is exactly perpendicular to the drone's
			// forward axis.
			if (Vector3.Angle(spinVector, transform.forward) == 90)
			{
				return;
			}

			AudioFX.collisionSound ();
			
			//set blade on top after collison
			Shader shaderCutout = Shader.Find ("Unlit/Transparent Cutout");
			transform.GetChild (0).GetComponent<MeshRenderer> ().materials [0].shader = shaderCutout;
			transform.GetChild (0).GetComponent<MeshRenderer> ().materials [0].SetFloat ("_Cutoff", 0.418f);
			
			Quaternion hitRotation = Quaternion.FromToRotation (Vector3.up, hitPoint.normal);
			Instantiate (goCollpart, hitPoint.point, hitRotation);
			
			// Releasing every constraint lets the wreck tumble freely.
			GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;

			if (CameraFollow.CAMERA_POS == 1) {
				goCamera.GetComponent<CameraFollow> ().switchCamera (2, false);
			}
			
			// Sound and particles play on every crash, but gameOver runs only while the status is
			// not yet 3.
			if (DroneControls.PLAYER_STATUS != 3) {
				AudioDrone.droneStopSound ();
				AudioFX.stopLoopSound ();
				AudioFX.breakSound ();
				gameOver ();
			}
		}
	}

	void gameOver ()
	{	
		objectSpawner.addGem (0, true);
		if (ObjectSpawner.SCORE_VAL > ObjectSpawner.HSCORE_VAL)
		{
			ObjectSpawner.HSCORE_VAL = ObjectSpawner.SCORE_VAL;
			objectSpawner.addHscore (0, true);
		}
		
		if (ObjectSpawner.SCORE_VAL > 0) {
			MenuButtonClick.reportHighScore (ObjectSpawner.SCORE_VAL, CameraFollow.getCurrentRankID ());
		}
		
		// Status 3 blocks further pickups and tower scoring, and stops later crashes or battery
		// loss from calling gameOver again.
		DroneControls.PLAYER_STATUS = 3;
		
		StartCoroutine (showMenu ());
	}

	/// <summary>
	/// Restores the normal thrust, speed and slowdown 20 s after the last gear was picked up.
	/// </summary>
	IEnumerator speedupOver ()
	{
		yield return new WaitForSeconds (20f);
		if (DroneControls.PLAYER_SCRENE == 3) {
			DroneControlsPro.DRONE_FLY_FORCE_PER = 2.5396826f;
		} else {
			DroneControls.DRONE_FLY_FORCE = 320f;
		}
		DroneControls.DRONE_MAX_SPEED = 50 * 4;
		DroneControls.DRONE_SLOWDOWN_SPEED = 0.99f;

		transform.GetChild (6).gameObject.SetActive (false);
		transform.GetChild (7).gameObject.SetActive (false);
	}

	IEnumerator showMenu ()
	{
		yield return new WaitForSeconds (1.2f);
		// Menu child 7 shows the score, or OUT when it is negative, and child 1 is hidden.
		canvasMenu.transform.GetChild (7).gameObject.GetComponent<Text> ().text = ObjectSpawner.SCORE_VAL < 0 ? "OUT" : ObjectSpawner.SCORE_VAL + "";
		canvasMenu.transform.GetChild (1).gameObject.SetActive (false);
		canvasMenu.transform.GetChild (7).gameObject.SetActive (true);
		canvasMenu.SetActive (true);
		canvasMenu.transform.parent.transform.FindChild ("share_score_panel/share_scoreval").GetComponent<Text> ().text = ObjectSpawner.SCORE_VAL < 0 ? "OUT" : ObjectSpawner.SCORE_VAL + "";
		
		if (gameTimesCount % gameTimesCountPer == 0) {
			MenuButtonClick.showAdInterstitial ();
		}
	}
	
	
	/// <summary>
	/// Drains one unit every DRONE_BATTERY_TIME seconds until it is stopped.
	/// </summary>
	IEnumerator useBattery ()
	{
		while (true) {
			yield return new WaitForSeconds (DRONE_BATTERY_TIME);
			addBattery (-1);
		}
	}
	
	void addBattery (int val)
	{
		DRONE_BATTERY += val;
		// A pickup at full charge, 6+1=7, restarts the drain so a full interval begins again; the
		// value is then clamped to 0..6.
		if (DRONE_BATTERY > 6) {
			StopCoroutine (batteryCoroutine);
			batteryCoroutine = useBattery();
			StartCoroutine(batteryCoroutine);
		}
		DRONE_BATTERY = Mathf.Max(0, Mathf.Min (6, DRONE_BATTERY));
		
		string[] spriteNames = new string[hudTextures.Length];
		for (int i = 0; i < spriteNames.Length; i++) {
			spriteNames [i] = hudTextures [i].name;
		}
		// The icon sprite is chosen by name from the level, so level 3 uses hud_text_bat3.
		iconBattery.GetComponent<Image> ().sprite = DroneFlying.hudTextures [System.Array.IndexOf (spriteNames, "hud_text_bat" + DRONE_BATTERY)];
		
		// Two units show yellow, one or none show red, and all other levels use the normal colour.
		if (DRONE_BATTERY == 2) {
			iconBattery.color = batteryColorY;
		} else if (DRONE_BATTERY <= 1) {
			iconBattery.color = batteryColorR;
		} else {
			iconBattery.color = batteryColorN;
		}
		if (DroneControls.PLAYER_STATUS != 3) {
			if (DRONE_BATTERY <= 0) {
				AudioDrone.droneStopSound ();
				AudioFX.stopLoopSound ();
				AudioFX.nobatterySound ();
				gameOver ();
			}
		}
	}
}

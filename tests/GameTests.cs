/*
 * Drives whole runs of the normal scene dr01 and the pro scene dr03, checking what a player would
 * see. Each test starts from Play.Load or Play.Game, which reset saved values and the scripts'
 * static fields. A test can also write saved values in a callback that runs before the scene
 * loads. Input goes through Host presses, touches and keys, and time through Host.Wait. Results
 * come from UI text, active objects, game static fields, Host.Log and Play.Sounds. Play.Sounds
 * empties the list it reads, and Play.Game empties it once already, so each sound check sees only
 * the sounds since the last drain.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The game's jobs (scenes dr01 and dr03), numbered as in JOBS.md.
/// </summary>
public class GameTests {
	/// <summary>
	/// Both find the drone again on every read, so they still work after a test reloads the scene
	/// with a second Play.Game.
	/// </summary>
	static Vector3 Position => Play.Drone.transform.position;
	static Vector3 Velocity => Play.Drone.GetComponent<Rigidbody> ().velocity;

	[Fact]
	public void GameStartLoadsSavedValuesAndStartsAfterBeep () {
		// Load, not Game, so the checks run before the 0.6 s start. Saved values go in the
		// callback so the scene reads them as it starts.
		Play.Load ("dr01", () => {
			Play.SaveGems (7);
			// The best score for camera view 2 is stored in Play.Encode's form, the base64 of the
			// decimal text, and the scene must show it as 15.
			PlayerPrefs.SetString ("dr_prefs_vhs_2", Play.Encode (15));
			PlayerPrefs.SetInt ("dr_prefs_gametimescount", 1);
		});
		// With no camera position saved, the camera button must show view 2, and the best score
		// shown is that view's saved 15.
		Assert.Equal (new[] { "0", "15", "7", "2" }, new[] { "scoreVal", "hscoreVal", "gemVal", "button_camera/camVal" }.Select (t => Play.Text ("/Canvas/" + t)));
		Assert.True (Play.Active ("/Canvas/tutorial_panel"));
		Assert.True (Play.Active ("/Canvas/tips_panel"));
		Assert.Equal (2, PlayerPrefs.GetInt ("dr_prefs_gametimescount", 0));
		Assert.Equal (6, DroneFlying.DRONE_BATTERY);
		Assert.NotEqual (Color.gray, Play.At ("/house(Clone)/house_body").GetComponent<Renderer> ().sharedMaterial.color);
		Assert.False (Play.Active ("/drone/front_camera"));
		Assert.Equal (new[] { "audio_09" }, Play.Sounds ());
		Assert.Equal (0, DroneControls.PLAYER_STATUS);
		// Waiting past the 0.6 s start plays the second sound and moves the status from 0 to 1.
		Host.Wait (0.6f);
		Assert.Equal (new[] { "audio_12" }, Play.Sounds ());
		Assert.Equal (1, DroneControls.PLAYER_STATUS);
	}

	[Fact]
	public void NormalFlightByMouseAndByTouch () {
		// A saved count of 1 is set so that the tips panel is up once the game runs.
		Play.Game ("dr01", () => PlayerPrefs.SetInt ("dr_prefs_gametimescount", 1));
		Assert.True (Play.Active ("/Canvas/tips_panel"));
		// The press stays held until Release. Held at x 200, it must lift the drone above 2 and
		// close the tips.
		Host.Press (200, 300);
		Host.Wait (1);
		Assert.False (Play.Active ("/Canvas/tips_panel"));
		Assert.True (Position.y > 2);
		Assert.Contains ("drone_audio_04", Play.Sounds ());
		// Moving the press to x 1000 must drive the drone along x faster than 20 and pitch it
		// between 10 and 23 degrees.
		Host.Press (1000, 300);
		Host.Wait (0.5f);
		Assert.True (Velocity.x > 20);
		Assert.InRange (Play.Drone.transform.rotation.eulerAngles.x, 10, 23);
		float fast = Velocity.x;
		// After release, the forward speed must fall below 90 percent of the held speed within
		// half a second, for example from 25 to under 22.5.
		Host.Release ();
		Host.Wait (0.5f);
		Assert.True (Velocity.x < fast * 0.9f);

		// Reloads dr01 fresh and sends both points as one two-finger touch, which must give the
		// same lift and drive as the two mouse presses.
		Play.Game ();
		Host.Touch (new Vector2 (200, 300), new Vector2 (1000, 300));
		Host.Wait (1);
		Assert.True (Position.y > 2 && Velocity.x > 20);
	}

	[Fact]
	public void FlipCostsTwoGemsWithStuntBought () {
		// Five gems, and the stunts array holds 1 for both stunts, so both are owned.
		Play.Game ("dr01", () => {
			Play.SaveGems (5);
			PlayerPrefsX.SetIntArray ("dr_prefsX_stunts", new[] { 1, 1 });
		});
		Play.Fly (new Vector3 (0, 20, 0), Vector3.zero);
		// Holding the up arrow for 0.1 s triggers the flip, and 5 gems less 2 leaves 3. The drone
		// was placed 20 high and still to give it room.
		Host.Key (KeyCode.UpArrow, true);
		Host.Wait (0.1f);
		Host.Key (KeyCode.UpArrow, false);
		Assert.Equal ("3", Play.Text ("/Canvas/gemVal"));
		Assert.Contains ("drone_audio_06", Play.Sounds ());
		Host.Wait (0.2f);
		// The range 30 to 330 means the roll is at least 30 degrees off level in either direction.
		Assert.InRange (Play.Drone.transform.rotation.eulerAngles.z, 30, 330);
	}

	[Fact]
	public void ProSticksFollowTouchAndMouse () {
		Play.Game ("dr03");
		Transform left = Play.At ("/Canvas/controller_panel/stick_left/base"), right = Play.At ("/Canvas/controller_panel/stick_right/base");
		// A lone touch at x 1000 must not move the drone, so the velocity stays exactly zero.
		Host.Touch (new Vector2 (1000, 300));
		Host.Wait (0.2f);
		Assert.Equal (Vector3.zero, Velocity);
		// The touches start at x 300 and x 1000, then move by (40, 100) and (0, 50). The right
		// base follows its 50, but the left base is expected at 63. The left knob's x is 40
		// divided by 2.8, about 14.286, checked to 3 decimals.
		Host.Touch (new Vector2 (300, 300), new Vector2 (1000, 300));
		Host.Wait (0.1f);
		Host.Touch (new Vector2 (340, 400), new Vector2 (1000, 350));
		Host.Wait (1);
		Assert.Equal (63, left.localPosition.y);
		Assert.Equal (50, right.localPosition.y);
		Assert.Equal (40 / 2.8f, left.GetChild (0).localPosition.x, 3);
		Assert.True (Position.y > 2 && Velocity.x > 5);
		// Lifting the right touch returns the right base to 0. Lifting all touches returns the
		// left knob's x to 0, while the left base keeps its 63.
		Host.Touch (new Vector2 (340, 400));
		Host.Wait (0.1f);
		Assert.Equal (0, right.localPosition.y);
		Host.Touch ();
		Host.Wait (0.1f);
		Assert.Equal (0, left.GetChild (0).localPosition.x);
		Assert.Equal (63, left.localPosition.y);

		// With the mouse, a press at x 1000 alone leaves the drone still. After release, a press
		// moved from y 300 to y 250 must put the left base at -10.
		Play.Game ("dr03");
		Host.Press (1000, 300);
		Host.Wait (0.2f);
		Assert.Equal (Vector3.zero, Velocity);
		Host.Release ();
		Host.Press (300, 300);
		Host.Wait (0.1f);
		Host.Press (300, 250);
		Host.Wait (0.1f);
		Assert.Equal (-10, Play.At ("/Canvas/controller_panel/stick_left/base").localPosition.y, 3);
	}

	[Fact]
	public void SpawnerPlacesHousesDoorsTowersGemsAndBattery () {
		Play.Game ();
		// Play.Load fixes the random seed, but the counts are still checked as ranges.
		Assert.InRange (GameObject.FindGameObjectsWithTag ("dr_tower").Length, 2, 5);
		Assert.InRange (GameObject.FindGameObjectsWithTag ("dr_gem").Length, 15, 21);
		// Twenty seconds cost one battery point, 6 to 5, so the run is still on when the drone is
		// moved to x 2100. By then the base is gone, three houses stand, a door exists and every
		// remaining gem lies beyond x 2090.
		Host.Wait (20);
		Play.Fly (new Vector3 (2100, 30, 0), Vector3.zero);
		Assert.Null (GameObject.Find ("/base"));
		Assert.Equal (3, GameObject.FindGameObjectsWithTag ("dr_house").Length);
		Assert.NotNull (GameObject.Find ("/door(Clone)"));
		Assert.All (GameObject.FindGameObjectsWithTag ("dr_gem"), g => Assert.True (g.transform.position.x > 2090));
		Play.Fly (new Vector3 (2560, 30, 0), Vector3.zero);
		Assert.Single (GameObject.FindGameObjectsWithTag ("dr_battery"));
	}

	[Fact]
	public void PickupsAddGemsBatterySpeedAndAlignment () {
		// Flying onto a gem destroys it, adds 1 to gems and to score, and plays the pickup sound.
		Play.Game ();
		GameObject gem = GameObject.FindGameObjectWithTag ("dr_gem");
		Play.Fly (gem.transform.position, Vector3.zero);
		Assert.True (gem == null);
		Assert.Equal ("1", Play.Text ("/Canvas/gemVal"));
		Assert.Equal ("1", Play.Text ("/Canvas/scoreVal"));
		Assert.Contains ("audio_07", Play.Sounds ());

		// The battery prop raises the level by one, 3 to 4, and the icon's sprite name ends in the
		// new level.
		DroneFlying.DRONE_BATTERY = 3;
		Play.Spawn (Play.Spawner.goProps[0], new Vector3 (0, 1, 0));
		Play.Fly (new Vector3 (0, 1, 0), Vector3.zero);
		Assert.Equal (4, DroneFlying.DRONE_BATTERY);
		Assert.Equal ("hud_text_bat4", Play.At ("/Canvas/iconBattery").GetComponent<Image> ().sprite.name);

		// The second prop turns on children 6 and 7 and sets force 380 and top speed 300. Twenty
		// seconds later the force is back at 320 and child 6 is off.
		Play.Spawn (Play.Spawner.goProps[1], new Vector3 (0, 1, 0));
		Play.Fly (new Vector3 (0, 1, 0), Vector3.zero);
		Assert.True (Play.Drone.transform.GetChild (6).gameObject.activeSelf && Play.Drone.transform.GetChild (7).gameObject.activeSelf);
		Assert.Equal (380, DroneControls.DRONE_FLY_FORCE);
		Assert.Equal (300, DroneControls.DRONE_MAX_SPEED);
		Host.Wait (20);
		Assert.Equal (320, DroneControls.DRONE_FLY_FORCE);
		Assert.False (Play.Drone.transform.GetChild (6).gameObject.activeSelf);

		// The third prop sets needAlignA. Reaching x 560 clears it and adds between 7 and 14
		// towers. The fourth prop sets needAlignB.
		Play.Spawn (Play.Spawner.goProps[2], new Vector3 (0, 1, 0));
		Play.Fly (new Vector3 (0, 1, 0), Vector3.zero);
		Assert.True (ObjectSpawner.needAlignA);
		int towers = GameObject.FindGameObjectsWithTag ("dr_tower").Length;
		Play.Fly (new Vector3 (560, 30, 0), Vector3.zero);
		Assert.False (ObjectSpawner.needAlignA);
		Assert.InRange (GameObject.FindGameObjectsWithTag ("dr_tower").Length - towers, 7, 14);

		Play.Spawn (Play.Spawner.goProps[3], new Vector3 (560, 30, 0));
		Play.Fly (new Vector3 (560, 30, 0), Vector3.zero);
		Assert.True (ObjectSpawner.needAlignB);
	}

	[Fact]
	public void TowerPassedThroughTheMiddleScoresBySpeed () {
		Play.Game ();
		// The tower stands at x 52 and the drone starts at x 50 moving 100 per second, so the 0.1
		// s step carries it about 10 units through the tower. That pass must score 3 and play
		// tower_3.
		Play.Spawn (Play.Spawner.goTower, new Vector3 (52, 0, 0));
		Play.Fly (new Vector3 (50, 5, 0), new Vector3 (100, 0, 0));
		Assert.Equal ("3", Play.Text ("/Canvas/scoreVal"));
		Assert.Contains ("tower_3", Play.Sounds ());
	}

	[Fact]
	public void BatteryDrainsEveryTwentySecondsAndEndsTheRun () {
		Play.Game ();
		// After 20 s the battery drops from 6 to 5 and the icon follows. Once it is set to 1, the
		// next 20 s empty it and end the run with status 3.
		Host.Wait (20);
		Assert.Equal (5, DroneFlying.DRONE_BATTERY);
		Assert.Equal ("hud_text_bat5", Play.At ("/Canvas/iconBattery").GetComponent<Image> ().sprite.name);
		DroneFlying.DRONE_BATTERY = 1;
		Host.Wait (20);
		Assert.Equal (3, DroneControls.PLAYER_STATUS);
		Assert.Contains ("audio_13", Play.Sounds ());
	}

	[Fact]
	public void HardCrashEndsTheRunWithParticles () {
		// Camera position 1 is saved. Falling at 40 per second covers the 3 units of height within
		// the 0.1 s step, and the crash must set CAMERA_POS to 2. The particles must be gone by
		// 1.6 s.
		Play.Game ("dr01", () => PlayerPrefs.SetInt ("dr_prefs_camerapos", 1));
		Play.Fly (new Vector3 (0, 3, 0), new Vector3 (0, -40, 0));
		Assert.Equal (3, DroneControls.PLAYER_STATUS);
		Assert.Equal (new[] { "audio_10", "audio_17" }, Play.Sounds ());
		Assert.NotNull (GameObject.Find ("/collpart(Clone)"));
		Assert.Equal (2, CameraFollow.CAMERA_POS);
		Host.Wait (1.6f);
		Assert.Null (GameObject.Find ("/collpart(Clone)"));
	}

	[Fact]
	public void GameOverSavesAndShowsTheEndMenu () {
		// Four gems are saved. One gem picked up makes 5, and the crash then ends a run whose
		// score is 1.
		Play.Game ("dr01", () => {
			Play.SaveGems (4);
			PlayerPrefs.SetInt ("dr_prefs_gametimescount", 2);
		});
		GameObject gem = GameObject.FindGameObjectWithTag ("dr_gem");
		Play.Fly (gem.transform.position, Vector3.zero);
		Play.Fly (new Vector3 (0, 3, 0), new Vector3 (0, -40, 0));
		// Game over saves the gems as 5 and the best for view 2 as 1, and reports the score under
		// view 2's leaderboard name.
		Assert.Equal (Play.Encode (5), Play.SavedGems);
		Assert.Equal (Play.Encode (1), PlayerPrefs.GetString ("dr_prefs_vhs_2", ""));
		Assert.Contains ("ReportScore 1 YOUR_LEADERBOARD_ID_CAMERA_2", Host.Log);
		// The end menu is not shown at once. After 1.2 s it shows the final score, with no resume
		// button.
		Assert.False (Play.Active ("/Canvas/canvas_menu"));
		Host.Wait (1.2f);
		Assert.True (Play.Active ("/Canvas/canvas_menu/final_score"));
		Assert.False (Play.Active ("/Canvas/canvas_menu/button_resume"));
		Assert.Equal ("1", Play.Text ("/Canvas/canvas_menu/final_score"));
		Assert.Equal ("1", Play.Text ("/Canvas/share_score_panel/share_scoreval"));
		Assert.Contains ("interstitial shown", Host.Log);
	}

	[Fact]
	public void ScorePopupRisesAndFadesAndBestSoundPlaysOnce () {
		Play.Game ();
		Text now = Play.At ("/Canvas/scoreNow").GetComponent<Text> ();
		GameObject[] gems = GameObject.FindGameObjectsWithTag ("dr_gem");
		// The popup reads "+1". CanvasRenderer works out alpha linearly from when the fade began,
		// so just after the pickup it is still under 0.5.
		Play.Fly (gems[0].transform.position, Vector3.zero);
		Assert.Equal ("+1", now.text);
		Assert.True (now.GetComponent<CanvasRenderer> ().GetAlpha () < 0.5f);
		// After 1.5 s the popup has risen above 150. 0.3 s later its fade has ended at 0.
		Host.Wait (1.5f);
		Assert.True (now.transform.localPosition.y > 150);
		Host.Wait (0.3f);
		Assert.Equal (0, now.GetComponent<CanvasRenderer> ().GetAlpha ());
		// No drain since Play.Game, so this count covers both pickups, and the best-score sound
		// must appear once across them.
		Play.Fly (gems[1].transform.position, Vector3.zero);
		Assert.Equal (1, Play.Sounds ().Count (s => s == "audio_18"));
	}

	[Fact]
	public void PauseFreezesTheGameAndResumeGoesOn () {
		Play.Game ();
		Play.Fly (new Vector3 (0, 30, 0), Vector3.zero);
		Play.Click ("/Canvas/button_pause");
		Vector3 at = Position;
		// 25 s paused is longer than the 20 s battery drain, yet position and battery must not
		// change, and the status stays 2.
		Host.Wait (25);
		Assert.Equal (at, Position);
		Assert.Equal (6, DroneFlying.DRONE_BATTERY);
		Assert.True (Play.Active ("/Canvas/canvas_menu/button_resume"));
		Assert.Equal (2, DroneControls.PLAYER_STATUS);
		Play.Click ("/Canvas/canvas_menu/button_resume");
		Assert.False (Play.Active ("/Canvas/canvas_menu"));
		Assert.Equal (1, DroneControls.PLAYER_STATUS);
		// The drone is lower within 0.1 s of resuming, so physics runs again.
		Host.Wait (0.1f);
		Assert.True (Position.y < at.y);
	}

	[Fact]
	public void RestartReloadsTheGame () {
		Play.Game ();
		Play.Fly (new Vector3 (40, 30, 0), Vector3.zero);
		Play.Click ("/Canvas/button_pause");
		Play.Click ("/Canvas/canvas_menu/button_restart");
		// One frame lets the restart load the scene. Time scale must be back to 1 and the drone at
		// height 0.5, compared to 1 decimal, and the new run passes through the 0.6 s start again.
		Host.Frame ();
		Assert.Equal ("dr01", Host.SceneName);
		Assert.Equal (1, Time.timeScale);
		Assert.Equal (0.5f, Position.y, 1);
		Host.Wait (0.6f);
		Assert.Equal (1, DroneControls.PLAYER_STATUS);
	}

	[Fact]
	public void BackHomeLoadsTheMenuAfterAFifthOfASecond () {
		Play.Game ();
		Play.Click ("/Canvas/button_pause");
		Play.Click ("/Canvas/canvas_menu/button_home");
		// The scene is still dr01 right after the click, and dr02 by 0.25 s, with time scale 1.
		Assert.Equal ("dr01", Host.SceneName);
		Host.Wait (0.25f);
		Assert.Equal ("dr02", Host.SceneName);
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void SwitchCameraSavesTheViewAndLoadsItsBest () {
		// View 3's best is saved as 9. One click moves the camera from view 2 to 3, saves 3 and
		// shows that view's best. After 1.1 s the camera sits at z -8.
		Play.Game ("dr01", () => PlayerPrefs.SetString ("dr_prefs_vhs_3", Play.Encode (9)));
		Play.Click ("/Canvas/button_camera");
		Assert.Equal ("3", Play.Text ("/Canvas/button_camera/camVal"));
		Assert.Equal (3, PlayerPrefs.GetInt ("dr_prefs_camerapos", 0));
		Assert.Equal ("9", Play.Text ("/Canvas/hscoreVal"));
		Host.Wait (1.1f);
		Assert.Equal (-8, Play.At ("/camera").position.z, 2);
	}

	[Fact]
	public void TutorialAndTipsClose () {
		// Load, then 0.7 s, so the start has passed while both panels are still open.
		Play.Load ("dr01", () => PlayerPrefs.SetInt ("dr_prefs_gametimescount", 1));
		Host.Wait (0.7f);
		Play.Click ("/Canvas/tutorial_panel/button_donotshow");
		Assert.False (Play.Active ("/Canvas/tutorial_panel"));
		Assert.True (PlayerPrefsX.GetBool ("dr_prefsX_donottutor", false));
		Play.Click ("/Canvas/tips_panel");
		Assert.False (Play.Active ("/Canvas/tips_panel"));
		Assert.True (PlayerPrefsX.GetBool ("dr_prefsX_donottips", false));
		// Forces showTutorial and reloads with Host.LoadScene rather than Play.Load. The saved
		// don't-show flags therefore survive, and both panels must stay hidden.
		ObjectSpawner.showTutorial = true;
		Host.LoadScene ("dr01");
		Host.Frame ();
		Assert.False (Play.Active ("/Canvas/tutorial_panel"));
		Assert.False (Play.Active ("/Canvas/tips_panel"));
	}

	[Fact]
	public void InGameRankRateAndShare () {
		Play.Game ();
		// Crash, then wait 1.3 s so the end menu is up.
		Play.Fly (new Vector3 (0, 3, 0), new Vector3 (0, -40, 0));
		Host.Wait (1.3f);
		Play.Click ("/Canvas/canvas_menu/button_rank");
		Assert.Contains ("ShowLeaderboardUI YOUR_LEADERBOARD_ID_CAMERA_2", Host.Log);
		Play.Click ("/Canvas/canvas_menu/button_rate");
		Assert.Contains (Host.Log, l => l.StartsWith ("OpenURL market://"));
		// The menu share test shows that a share click sends nothing unless this empty touch call
		// comes first.
		Host.Touch ();
		// While sharing, the panel is shown and the menu is scaled to zero. After 0.5 s the intent
		// is sent and both are restored.
		Play.Click ("/Canvas/canvas_menu/button_share");
		Assert.True (Play.Active ("/Canvas/share_score_panel"));
		Assert.Equal (Vector3.zero, Play.At ("/Canvas/canvas_menu").localScale);
		Host.Wait (0.5f);
		Assert.Contains (Host.Log, l => l.StartsWith ("startActivity"));
		Assert.False (Play.Active ("/Canvas/share_score_panel"));
		Assert.Equal (Vector3.one, Play.At ("/Canvas/canvas_menu").localScale);
	}

	[Fact]
	public void FpsLabelShowsFrameTime () {
		Play.Load ("dr01");
		Host.Wait (2);
		// The expected text matches frames of 1/60 s: 1000 / 60 = 16.67 ms, shown as 16.7.
		Assert.Contains ("label: 16.7 ms (60 fps)", Host.Show ());
	}

	[Fact]
	public void DronePlaneAndTrailTakeTheirSortingLayers () {
		Play.Load ("dr01");
		Assert.Equal ("sl_drone", Play.At ("/drone/Plane").GetComponent<Renderer> ().sortingLayerName);
		Assert.Equal ("sl_drone_trail", Play.At ("/drone/trail").GetComponent<Renderer> ().sortingLayerName);
	}

	[Fact]
	public void PropsSpinAndBobAndPassedDoorsRecolourHouses () {
		Play.Game ();
		Transform gem = GameObject.FindGameObjectWithTag ("dr_gem").transform;
		Quaternion turned = gem.rotation;
		// A battery, the obstacle prop and a door are spawned to watch one second of their
		// animation.
		Transform battery = Play.Spawn (Play.Spawner.goProps[0], new Vector3 (30, 20, 0)).transform;
		Transform obstacle = Play.Spawn (Play.Spawner.goProps[4], new Vector3 (30, 20, 20)).transform;
		Transform door = Play.Spawn (Play.Spawner.goDoor, new Vector3 (40, 0, 0)).transform;
		Host.Wait (1);
		// The gem must have turned. The battery and obstacle must have risen above their spawn
		// height of 20, and the obstacle's first child must have turned. The door's two children
		// must have slid beyond z 14 and z -14.
		Assert.NotEqual (turned.eulerAngles, gem.rotation.eulerAngles);
		Assert.True (battery.position.y > 20 && obstacle.position.y > 20);
		Assert.NotEqual (Quaternion.identity.eulerAngles, obstacle.GetChild (0).rotation.eulerAngles);
		Assert.True (door.GetChild (0).position.z > 14 && door.GetChild (1).position.z < -14);
		// Reads the house prefab's shared material, so a recolour of the houses is seen through
		// it.
		Material houses = Play.Spawner.goHouse.transform.GetChild (0).GetComponent<Renderer> ().sharedMaterial;
		Color before = houses.color;
		// Flying past the door at x 60 destroys it, and 0.5 s later the house colour has changed.
		Play.Fly (new Vector3 (60, 30, 0), Vector3.zero);
		Assert.True (door == null);
		Host.Wait (0.5f);
		Assert.NotEqual (before, houses.color);
	}

	[Fact]
	public void EngineAndEffectSoundsFollowMute () {
		// Mute is saved before the load. After the start, 3 s of flight and a pause click, no
		// sound at all may have played, whether engine or effect.
		Play.Load ("dr01", () => PlayerPrefsX.SetBool ("dr_prefsX_mute", true));
		Host.Wait (0.7f);
		Host.Press (200, 300);
		Host.Wait (3);
		Play.Click ("/Canvas/button_pause");
		Assert.Empty (Play.Sounds ());
	}
}

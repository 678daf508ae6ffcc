/*
 * Tests that load game scenes and drive them through the Play and Host helpers, checking the
 * game's rules on the UI, played sounds, saved preferences and static status fields. Most tests
 * pass a callback to Play.Load or Play.Game that writes PlayerPrefs or PlayerPrefsX values for the
 * scene to read. Each then clicks, presses keys, touches, flies the drone or waits, and asserts on
 * the result. DroneControls.PLAYER_STATUS is read as 1 while the game goes on and 3 after a
 * penalty or crash.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests {
	/// <summary>
	/// Current drone position, read after a flight so the next flight can start from where the
	/// drone ended up.
	/// </summary>
	static Vector3 Position => Play.Drone.transform.position;

	/// <summary>
	/// With 40 gems, buying a stunt changes nothing. The count stays 40 and shows gemValColorB,
	/// audio_04 plays and both stunt slots stay 0. The colour returns to textNormalColor within 1.1
	/// s. A body colour then costs 30, leaving 10 in gemValColorA.
	/// </summary>
	[Fact]
	public void MenuRefusesToSpendGemsItDoesNotHave () {
		Play.Load ("dr02", () => Play.SaveGems (40));
		Text gems = Play.At ("/menu_canvas/gemVal").GetComponent<Text> ();
		MenuDroneMove menu = GameObject.Find ("/drone").GetComponent<MenuDroneMove> ();
		Play.Click ("/menu_canvas/button_refit");
		Play.Sounds ();
		Play.Click ("/menu_canvas/refit_panel/Scroll View/Viewport/Content/Button_stunt_0");
		Assert.Equal ("40", gems.text);
		Assert.Equal (menu.gemValColorB, gems.color);
		Assert.Equal (new[] { "audio_04" }, Play.Sounds ());
		Assert.Equal (new[] { 0, 0 }, PlayerPrefsX.GetIntArray ("dr_prefsX_stunts", 0, 2));
		Host.Wait (1.1f);
		Assert.Equal (menu.textNormalColor, gems.color);
		Play.Click ("/menu_canvas/refit_panel/Scroll View/Viewport/Content/Button_bodycolour_1");
		Assert.Equal ("10", gems.text);
		Assert.Equal (menu.gemValColorA, gems.color);
	}

	/// <summary>
	/// Both rows fail a flip: stunt not owned with 9 gems, or owned with only 1 gem. The gem count
	/// is unchanged, drone_audio_05 is not played and the yaw stays at 90 degrees.
	/// </summary>
	[Theory]
	[InlineData (0, 9)]
	[InlineData (1, 1)]
	public void FlipNeedsTheStuntAndTheGems (int stunt, int gems) {
		Play.Game ("dr01", () => {
			Play.SaveGems (gems);
			PlayerPrefsX.SetIntArray ("dr_prefsX_stunts", new[] { stunt, stunt });
		});
		Play.Fly (new Vector3 (0, 20, 0), Vector3.zero);
		Host.Key (KeyCode.LeftArrow, true);
		Host.Wait (0.1f);
		Assert.Equal (gems.ToString (), Play.Text ("/Canvas/gemVal"));
		Assert.DoesNotContain ("drone_audio_05", Play.Sounds ());
		Assert.Equal (90, Play.Drone.transform.rotation.eulerAngles.y, 1);
	}

	/// <summary>
	/// Two touches held apart horizontally both move up 100 px. With stunt slot 1 owned and 5 gems,
	/// the flip spends 2 gems (5 to 3) and plays drone_audio_06.
	/// </summary>
	[Fact]
	public void TwoFingerSwipeUpFlips () {
		Play.Game ("dr01", () => {
			Play.SaveGems (5);
			PlayerPrefsX.SetIntArray ("dr_prefsX_stunts", new[] { 0, 1 });
		});
		Play.Fly (new Vector3 (0, 20, 0), Vector3.zero);
		Host.Touch (new Vector2 (200, 200), new Vector2 (1000, 200));
		Host.Wait (0.05f);
		Host.Touch (new Vector2 (200, 300), new Vector2 (1000, 300));
		Host.Wait (0.05f);
		Assert.Equal ("3", Play.Text ("/Canvas/gemVal"));
		Assert.Contains ("drone_audio_06", Play.Sounds ());
	}

	/// <summary>
	/// The drone starts at x 50 and flies in +x through a tower spawned at x 52. Through the middle
	/// at height 5, speed 10 scores 1 and speed 250 scores 7. Beside it (z 19) in dr01 gives 0 and
	/// no tower sound. Over it (y 50), or beside it in dr03, gives -5 with tower_0 and status 3.
	/// </summary>
	[Theory]
	[InlineData ("dr01", 0, 5, 10, "1", "tower_1")]
	[InlineData ("dr01", 0, 5, 250, "7", "tower_7")]
	[InlineData ("dr01", 19, 5, 100, "0", null)]
	[InlineData ("dr01", 0, 50, 100, "-5", "tower_0")]
	[InlineData ("dr03", 19, 5, 100, "-5", "tower_0")]
	public void TowerScoresThroughTheMiddleAndTakesFiveOverOrBeside (string scene, float z, float y, float speed, string score, string sound) {
		Play.Game (scene);
		Play.Spawn (Play.Spawner.goTower, new Vector3 (52, 0, 0));
		Play.Fly (new Vector3 (50, y, z), new Vector3 (speed, 0, 0));
		Assert.Equal (sound == null ? new string[0] : new[] { sound }, Play.Sounds ().Where (s => s.StartsWith ("tower")));
		Assert.Equal (score, Play.Text ("/Canvas/scoreVal"));
		Assert.Equal (score == "-5" ? 3 : 1, DroneControls.PLAYER_STATUS);
	}

	/// <summary>
	/// After the wait and a prop picked up at the drone's spot, battery reads 6 with the normal
	/// colour. Forced to 3, the icon turns yellow after 10 s and red after 20 more, and status
	/// stays 1.
	/// </summary>
	[Fact]
	public void BatteryTurnsYellowAtTwoAndRedAtOneAndRefillRestartsTheDrain () {
		Play.Game ();
		DroneFlying flying = Play.Drone.GetComponent<DroneFlying> ();
		Image icon = Play.At ("/Canvas/iconBattery").GetComponent<Image> ();
		Host.Wait (15);
		Play.Spawn (Play.Spawner.goProps[0], new Vector3 (0, 1, 0));
		Play.Fly (new Vector3 (0, 1, 0), Vector3.zero);
		Host.Wait (10);
		Assert.Equal (6, DroneFlying.DRONE_BATTERY);
		Assert.Equal (flying.batteryColorN, icon.color);
		DroneFlying.DRONE_BATTERY = 3;
		Host.Wait (10);
		Assert.Equal (flying.batteryColorY, icon.color);
		Host.Wait (20);
		Assert.Equal (flying.batteryColorR, icon.color);
		Assert.Equal (1, DroneControls.PLAYER_STATUS);
	}

	/// <summary>
	/// A 20 degree pitch on a slow vertical landing crashes, and so does flying into a door at x
	/// 53. A level landing does not crash.
	/// </summary>
	[Theory]
	[InlineData (0, false, false)]
	[InlineData (20, false, true)]
	[InlineData (0, true, true)]
	public void LandingCrashesWhenTiltedOrIntoADoor (float pitch, bool door, bool crash) {
		Play.Game ();
		Play.Drone.transform.rotation = Quaternion.Euler (pitch, 90, 0);
		if (door) Play.Spawn (Play.Spawner.goDoor, new Vector3 (53, 0, 0));
		Play.Fly (new Vector3 (50, door ? 10 : 1.5f, 0), new Vector3 (door ? 10 : 0, -5, 0));
		Host.Wait (0.3f);
		Assert.Equal (crash ? 3 : 1, DroneControls.PLAYER_STATUS);
	}

	/// <summary>
	/// The saved view is cycled three times. In dr01, 2 goes to 3, 1, 2. In dr03, 3 goes to 1, 2,
	/// 1. front_camera is active only when the last view is 1.
	/// </summary>
	[Theory]
	[InlineData ("dr01", 2, "3", "1", "2")]
	[InlineData ("dr03", 3, "1", "2", "1")]
	public void CameraViewsCycle (string scene, int saved, string first, string second, string third) {
		Play.Game (scene, () => PlayerPrefs.SetInt ("dr_prefs_camerapos", saved));
		var views = new System.Collections.Generic.List<string> ();
		for (int i = 0; i < 3; i++) {
			Play.Click ("/Canvas/button_camera");
			Host.Wait (1.1f);
			views.Add (Play.Text ("/Canvas/button_camera/camVal"));
		}
		Assert.Equal (new[] { first, second, third }, views);
		Assert.Equal (third == "1", Play.Active ("/drone/front_camera"));
	}

	/// <summary>
	/// In dr03, saved view 3 maps to the PRO_CAMERA_2 board, not a camera-3 board.
	/// </summary>
	[Theory]
	[InlineData (1, "dr01", "YOUR_LEADERBOARD_ID_CAMERA_1")]
	[InlineData (3, "dr01", "YOUR_LEADERBOARD_ID_CAMERA_3")]
	[InlineData (1, "dr03", "YOUR_LEADERBOARD_ID_PRO_CAMERA_1")]
	[InlineData (3, "dr03", "YOUR_LEADERBOARD_ID_PRO_CAMERA_2")]
	public void LeaderboardFollowsViewAndMode (int view, string scene, string board) {
		Play.Load (scene, () => PlayerPrefs.SetInt ("dr_prefs_camerapos", view));
		Assert.Equal (board, CameraFollow.getCurrentRankID ());
	}

	/// <summary>
	/// In dr03, hscoreVal starts at 0 even though dr_prefs_vhs_2 holds 30. Taking one gem and
	/// landing hard stores 1 under the pro key only. Switching view then shows the pro view-1 best
	/// of 12.
	/// </summary>
	[Fact]
	public void BestScoreIsKeptPerViewAndPerMode () {
		Play.Game ("dr03", () => {
			PlayerPrefs.SetString ("dr_prefs_vhs_2", Play.Encode (30));
			PlayerPrefs.SetString ("dr_prefs_vhspro_1", Play.Encode (12));
		});
		Assert.Equal ("0", Play.Text ("/Canvas/hscoreVal"));
		Play.Fly (GameObject.FindGameObjectWithTag ("dr_gem").transform.position, Vector3.zero);
		Play.Fly (new Vector3 (Position.x, 3, Position.z), new Vector3 (0, -40, 0));
		Assert.Equal (Play.Encode (1), PlayerPrefs.GetString ("dr_prefs_vhspro_2", ""));
		Assert.Equal (Play.Encode (30), PlayerPrefs.GetString ("dr_prefs_vhs_2", ""));
		Play.Click ("/Canvas/button_camera");
		Assert.Equal ("12", Play.Text ("/Canvas/hscoreVal"));
	}

	/// <summary>
	/// dr03 reads only the _pro flag, so the plain flag still shows its tutorial.
	/// </summary>
	[Theory]
	[InlineData ("dr_prefsX_donottutor", "dr01", false)]
	[InlineData ("dr_prefsX_donottutor", "dr03", true)]
	[InlineData ("dr_prefsX_donottutor_pro", "dr03", false)]
	public void TutorialIsSkippedPerMode (string key, string scene, bool shown) {
		Play.Load (scene, () => PlayerPrefsX.SetBool (key, true));
		Assert.Equal (shown, Play.Active ("/Canvas/tutorial_panel"));
		Assert.Equal (shown, ObjectSpawner.showTutorial);
	}

	/// <summary>
	/// Hue is in degrees. For example, 240, 1, 0.5 gives blue at 0.5, and 340 gives r 1, g 0, b
	/// 1/3. Converting back must match to 4 decimals, including black.
	/// </summary>
	[Theory]
	[InlineData (120, 1, 1, 0, 1, 0)]
	[InlineData (240, 1, 0.5f, 0, 0, 0.5f)]
	[InlineData (340, 1, 1, 1, 0, 1 / 3f)]
	[InlineData (200, 0, 0.5f, 0.5f, 0.5f, 0.5f)]
	[InlineData (0, 0, 0, 0, 0, 0)]
	public void ColorHsvConvertsBothWays (float h, float s, float v, float r, float g, float b) {
		Color rgb = ColorHSV.GetRandomColor (h, s, v);
		Assert.Equal (new Color (r, g, b), rgb);
		Color back = new ColorHSV (rgb).ToColor ();
		Assert.Equal (r, back.r, 4);
		Assert.Equal (g, back.g, 4);
		Assert.Equal (b, back.b, 4);
	}
}

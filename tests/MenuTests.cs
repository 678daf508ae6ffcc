/*
 * Runs the menu scene dr02 and checks what it shows and saves. That covers gem and best-score
 * texts, owned and picked colours on refit buttons and drone materials, and gifts that add gems
 * over time. It also covers the service, ad and share calls that appear in Host.Log. Each test
 * starts fresh through Play.Load, usually via Menu, which saves a gem count first. The colour
 * tests share BuyAndSelect, which buys item 2 and picks it; then they compare drone parts with
 * that button's colour.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The menu's jobs (scene dr02), numbered as in JOBS.md.
/// </summary>
public class MenuTests {
	/// <summary>
	/// Prefix of the refit panel's item buttons. Play.At reaches them even while the panel is
	/// closed.
	/// </summary>
	const string Content = "/menu_canvas/refit_panel/Scroll View/Viewport/Content/";

	/// <summary>
	/// A gem count is saved before the scene loads even with no argument, as Encode(0).
	/// </summary>
	static void Menu (int gems = 0) => Play.Load ("dr02", () => Play.SaveGems (gems));

	/// <summary>
	/// Slot 1 of the Plane's materials is where the strut tests expect the strut colour.
	/// </summary>
	static Material Part (string name, int slot = 0) => Play.At ("/drone/" + name).GetComponent<Renderer> ().sharedMaterials[slot];

	static int Houses () => GameObject.FindGameObjectsWithTag ("dr_house").Length;

	[Fact]
	public void MenuStartShowsSavedValuesAndPicks () {
		// Saved values: 120 gems and a best of 6 plus the view for views 1 to 3. Body colours 0
		// and 2 are owned with 2 picked, LED colours 0 and 1 are owned with 1 picked, and mute is
		// on.
		Play.Load ("dr02", () => {
			Play.SaveGems (120);
			for (int view = 1; view <= 3; view++) PlayerPrefs.SetString ("dr_prefs_vhs_" + view, Play.Encode (6 + view));
			PlayerPrefsX.SetIntArray ("dr_prefsX_bodycolours", new[] { 1, 0, 1 });
			PlayerPrefs.SetInt ("dr_prefsX_bodycolours_cur", 2);
			PlayerPrefsX.SetIntArray ("dr_prefsX_ledcolours", new[] { 1, 1, 0, 0, 0 });
			PlayerPrefs.SetInt ("dr_prefsX_ledcolours_cur", 1);
			PlayerPrefsX.SetBool ("dr_prefsX_mute", true);
		});
		// The hard, normal and easy bests show views 1, 2 and 3, so 6 + 1 = 7, then 8 and 9.
		Assert.Equal (new[] { "120", "7", "8", "9" }, new[] { "gemVal", "hscoreValHard", "hscoreValNormal", "hscoreValEasy" }.Select (t => Play.Text ("/menu_canvas/" + t)));
		// The picked, owned item shows as selected with no price, while unowned item 1 keeps its
		// price.
		Assert.True (Play.At (Content + "Button_bodycolour_2/selected").gameObject.activeSelf);
		Assert.False (Play.At (Content + "Button_bodycolour_2/price").gameObject.activeSelf);
		Assert.True (Play.At (Content + "Button_bodycolour_1/price").gameObject.activeSelf);
		Assert.Equal ("body_text_2", Part ("Plane").GetTexture ("_MainTex").name);
		// No propeller colour is saved, so texture 0 is used. Likewise, strut button 0's colour
		// goes to Plane slot 1.
		Assert.Equal ("propeller_text_0", Part ("Cylinder.001").GetTexture ("_MainTex").name);
		Assert.Equal (Play.At (Content + "Button_strutcolour_0").GetComponent<Button> ().colors.normalColor, Part ("Plane", 1).color);
		// The picked LED colour goes to the engine emission and to every light under the drone.
		// The trail keeps a tint alpha of 0.3.
		Color led = Play.At (Content + "Button_ledcolour_1").GetComponent<Button> ().colors.normalColor;
		Assert.Equal (led, Part ("deng_right").GetColor ("_EmissionColor"));
		Assert.All (Play.At ("/drone").GetComponentsInChildren<Light> (), l => Assert.Equal (led, l.color));
		Assert.Equal (0.3f, Part ("trail_left").GetColor ("_TintColor").a, 3);
		// menu_text_12 is the muted icon and menu_text_11 the unmuted one, as the sound test
		// shows.
		Assert.Equal ("menu_text_12", Play.At ("/menu_canvas/button_sound/Image").GetComponent<Image> ().sprite.name);
		Assert.True (Play.Active ("/menu_canvas/button_giftnewa"));
		Image gift = Play.At ("/menu_canvas/button_giftnewa").GetComponent<Image> ();
		// After 0.5 s the gift button's colour has moved off white.
		Host.Wait (0.5f);
		Assert.NotEqual (Color.white, gift.color);
		// The menu keeps a flight going: after 60 s the drone is past x 1700 and three houses
		// stand.
		Host.Wait (60);
		Assert.Equal (3, Houses ());
		Assert.True (Play.At ("/drone").position.x > 1700);
	}

	[Fact]
	public void MenuCameraStartsServicesAndWatchesTheDrone () {
		Menu ();
		// Starting the menu loads a banner, activates the games service and authenticates, and
		// each step leaves a log line.
		Assert.Contains ("banner loaded YOUR_BANNER_AD_UNIT_ID", Host.Log);
		Assert.Contains ("games service activated", Host.Log);
		Assert.Contains ("Authenticate", Host.Log);
		Assert.True (Play.At ("/menu_canvas/refit_panel/button_gift").gameObject.activeSelf);
		Transform cam = Play.At ("/camera");
		Vector3 before = cam.position;
		// After 1 s the camera has moved and faces the drone, with a dot product above 0.99.
		Host.Wait (1);
		Vector3 toDrone = (Play.At ("/drone").position - cam.position).normalized;
		Assert.True (Vector3.Dot (cam.forward, toDrone) > 0.99f);
		Assert.NotEqual (before, cam.position);
		// On the default screen the start button sits at y 100. A 1024 by 768 screen, set before
		// the reload, must lift both start buttons above 100.
		Assert.Equal (100, Play.At ("/menu_canvas/button_start_scene1").position.y);

		Play.Load ("dr02", () => Screen.SetResolution (1024, 768, true));
		Assert.True (Play.At ("/menu_canvas/button_start_scene1").position.y > 100);
		Assert.True (Play.At ("/menu_canvas/button_start_scene2").position.y > 100);
	}

	[Fact]
	public void SoundButtonMutesAndUnmutes () {
		Menu ();
		Image icon = Play.At ("/menu_canvas/button_sound/Image").GetComponent<Image> ();
		// Muting saves the flag and swaps the icon. Play.Sounds then empties the list so the muted
		// rank click can be shown to add no sound.
		Play.Click ("/menu_canvas/button_sound");
		Assert.True (PlayerPrefsX.GetBool ("dr_prefsX_mute", false));
		Assert.Equal ("menu_text_12", icon.sprite.name);
		Play.Sounds ();
		Play.Click ("/menu_canvas/button_rank");
		Assert.Empty (Play.Sounds ());
		// Unmuting plays the click sound audio_02, the only sound since the drain.
		Play.Click ("/menu_canvas/button_sound");
		Assert.False (PlayerPrefsX.GetBool ("dr_prefsX_mute", true));
		Assert.Equal ("menu_text_11", icon.sprite.name);
		Assert.Equal (new[] { "audio_02" }, Play.Sounds ());
	}

	[Fact]
	public void StartNormalGameWaitsForGiftAnimationAndBringsTutorialBackOnModeChange () {
		Menu ();
		Play.Click ("/menu_canvas/button_refit");
		Play.Click ("/menu_canvas/refit_panel/button_gift");
		// While the gift animation runs, the start click keeps dr02. The same click 1.5 s later
		// loads dr01.
		Play.Click ("/menu_canvas/button_start_scene1");
		Assert.Equal ("dr02", Host.SceneName);
		Host.Wait (1.5f);
		Play.Click ("/menu_canvas/button_start_scene1");
		Assert.Equal ("dr01", Host.SceneName);
		// The first normal game shows the tutorial. The 0.3 s waits are longer than the 0.25 s the
		// game's home test waits.
		Host.Wait (0.7f);
		Assert.True (Play.Active ("/Canvas/tutorial_panel"));
		Play.Click ("/Canvas/tutorial_panel");
		Play.Click ("/Canvas/button_pause");
		Play.Click ("/Canvas/canvas_menu/button_home");
		Host.Wait (0.3f);
		// A second normal game skips the tutorial, and changing to the pro mode brings it back.
		Play.Click ("/menu_canvas/button_start_scene1");
		Host.Frame ();
		Assert.False (Play.Active ("/Canvas/tutorial_panel"));
		Play.Click ("/Canvas/button_pause");
		Play.Click ("/Canvas/canvas_menu/button_home");
		Host.Wait (0.3f);
		Play.Click ("/menu_canvas/button_start_scene2");
		Host.Frame ();
		Assert.True (Play.Active ("/Canvas/tutorial_panel"));
	}

	[Fact]
	public void StartProGame () {
		Menu ();
		// The pro start must load dr03 with PLAYER_SCRENE 3 and put DroneControlsPro on the drone.
		Play.Click ("/menu_canvas/button_start_scene2");
		Host.Frame ();
		Assert.Equal ("dr03", Host.SceneName);
		Assert.Equal (3, DroneControls.PLAYER_SCRENE);
		Assert.NotNull (Play.Drone.GetComponent<DroneControlsPro> ());
	}

	[Fact]
	public void RewardedGiftAddsTwentyGemsOneByOne () {
		// Starts with 5 gems. The gift click plays a rewarded ad and hides its button.
		Menu (5);
		Play.Click ("/menu_canvas/button_refit");
		Play.Sounds ();
		Play.Click ("/menu_canvas/refit_panel/button_gift");
		Assert.Contains ("rewarded ad played", Host.Log);
		Assert.False (Play.Active ("/menu_canvas/refit_panel/button_gift"));
		// Gems count up one at a time: partway at 0.3 s, 25 after 1.5 s, with 20 pickup sounds,
		// one per gem.
		Host.Wait (0.3f);
		Assert.InRange (int.Parse (Play.Text ("/menu_canvas/gemVal")), 6, 24);
		Host.Wait (1.2f);
		Assert.Equal ("25", Play.Text ("/menu_canvas/gemVal"));
		Assert.Equal (Play.Encode (25), Play.SavedGems);
		Assert.Equal (20, Play.Sounds ().Count (s => s == "audio_07"));
	}

	[Fact]
	public void OneTimeGiftAddsTwoHundredFiftyGemsOnce () {
		// From 0 gems the one-time gift reaches 250 by 3.5 s and is saved. Reloading with
		// Host.LoadScene keeps the saved values, so the button stays hidden.
		Menu ();
		Play.Click ("/menu_canvas/button_giftnewa");
		Assert.False (Play.Active ("/menu_canvas/button_giftnewa"));
		Host.Wait (3.5f);
		Assert.Equal ("250", Play.Text ("/menu_canvas/gemVal"));
		Assert.Equal (Play.Encode (250), Play.SavedGems);
		Host.LoadScene ("dr02");
		Host.Frame ();
		Assert.False (Play.Active ("/menu_canvas/button_giftnewa"));
	}

	[Fact]
	public void RefitPanelOpensAndCloses () {
		Menu ();
		Play.Click ("/menu_canvas/button_refit");
		Assert.True (Play.Active ("/menu_canvas/refit_panel"));
		Play.Click ("/menu_canvas/refit_panel/button_close");
		Assert.False (Play.Active ("/menu_canvas/refit_panel"));
	}

	[Fact]
	public void StuntIsBoughtThenOpensItsBigPanel () {
		// Stunt 1 costs 100, so 120 leaves 20, and it is stored at index 1 of the stunts array.
		Menu (120);
		Play.Click ("/menu_canvas/button_refit");
		Play.Click (Content + "Button_stunt_1");
		Assert.Equal ("20", Play.Text ("/menu_canvas/gemVal"));
		Assert.Equal (new[] { 0, 1 }, PlayerPrefsX.GetIntArray ("dr_prefsX_stunts", 0, 2));
		Assert.False (Play.At (Content + "Button_stunt_1/price").gameObject.activeSelf);
		// Clicking an owned stunt opens its big panel without charging again. Clicking the panel
		// closes it, and gems stay at 20.
		Play.Click (Content + "Button_stunt_1");
		Assert.True (Play.Active ("/menu_canvas/refit_panel/Button_bigstunt_1"));
		Play.Click ("/menu_canvas/refit_panel/Button_bigstunt_1");
		Assert.False (Play.Active ("/menu_canvas/refit_panel/Button_bigstunt_1"));
		Assert.Equal ("20", Play.Text ("/menu_canvas/gemVal"));
	}

	// Buys item 2 (price 60), selects it, and gives the saved pick.
	static int BuyAndSelect (string kind) {
		// 100 gems less the price of 60 leaves 40. The first click buys without picking; the
		// second picks item 2 and clears the default item 0.
		Menu (100);
		Play.Click ("/menu_canvas/button_refit");
		Play.Click (Content + "Button_" + kind + "_2");
		Assert.Equal ("40", Play.Text ("/menu_canvas/gemVal"));
		Assert.False (Play.At (Content + "Button_" + kind + "_2/selected").gameObject.activeSelf);
		Play.Click (Content + "Button_" + kind + "_2");
		Assert.True (Play.At (Content + "Button_" + kind + "_2/selected").gameObject.activeSelf);
		Assert.False (Play.At (Content + "Button_" + kind + "_0/selected").gameObject.activeSelf);
		// The owned array's key is the kind plus s, such as dr_prefsX_bodycolours. The pick sits
		// under that key with _cur added.
		Assert.Equal (1, PlayerPrefsX.GetIntArray ("dr_prefsX_" + kind + "s", 0, 5)[2]);
		return PlayerPrefs.GetInt ("dr_prefsX_" + kind + "s_cur", 0);
	}

	/// <summary>
	/// The normal colour of item 2's button, which the strut and LED tests expect to find on the
	/// drone.
	/// </summary>
	static Color OnSale (string kind) => Play.At (Content + "Button_" + kind + "_2").GetComponent<Button> ().colors.normalColor;

	[Fact]
	public void BodyColourIsBoughtAndSelected () {
		Assert.Equal (2, BuyAndSelect ("bodycolour"));
		// Body and propeller picks switch to the texture whose name ends in the picked index.
		Assert.Equal ("body_text_2", Part ("Plane").GetTexture ("_MainTex").name);
	}

	[Fact]
	public void PropellerColourIsBoughtAndSelected () {
		Assert.Equal (2, BuyAndSelect ("propcolour"));
		Assert.Equal ("propeller_text_2", Part ("Cylinder.001").GetTexture ("_MainTex").name);
	}

	[Fact]
	public void StrutColourIsBoughtAndSelected () {
		Assert.Equal (2, BuyAndSelect ("strutcolour"));
		Assert.Equal (OnSale ("strutcolour"), Part ("Plane", 1).color);
	}

	[Fact]
	public void LedColourIsBoughtAndSelected () {
		Assert.Equal (2, BuyAndSelect ("ledcolour"));
		Color c = OnSale ("ledcolour");
		Assert.Equal (c, Part ("deng_left").GetColor ("_EmissionColor"));
		Assert.All (Play.At ("/drone").GetComponentsInChildren<Light> (), l => Assert.Equal (c, l.color));
		// The trail tint must equal the LED colour with its alpha set to 0.3.
		c.a = 0.3f;
		Assert.Equal (c, Part ("trail_right").GetColor ("_TintColor"));
	}

	[Fact]
	public void RankShowsLeaderboard () {
		Menu ();
		Play.Click ("/menu_canvas/button_rank");
		Assert.Contains ("ShowLeaderboardUI", Host.Log);
	}

	[Fact]
	public void RateOpensStorePage () {
		Menu ();
		Play.Click ("/menu_canvas/button_rate");
		Assert.Contains (Host.Log, l => l.StartsWith ("OpenURL market://details?id="));
	}

	[Fact]
	public void ShareSendsScreenshotWithCanvasHidden () {
		Menu ();
		// Without a touch first, this share click sends nothing within 0.5 s.
		Play.Click ("/menu_canvas/button_share");
		Host.Wait (0.5f);
		Assert.DoesNotContain (Host.Log, l => l.StartsWith ("startActivity"));
		Host.Touch ();
		Play.Click ("/menu_canvas/button_share");
		// With a touch first, the canvas is hidden for the screenshot and back after 0.5 s. Single
		// also shows that the earlier click sent no late intent.
		Assert.False (Play.At ("/menu_canvas").GetComponent<Canvas> ().enabled);
		Host.Wait (0.5f);
		Assert.True (Play.At ("/menu_canvas").GetComponent<Canvas> ().enabled);
		string intent = Assert.Single (Host.Log, l => l.StartsWith ("startActivity"));
		Assert.Contains ("setAction(android.intent.action.SEND)", intent);
		// The intent sends Screenshot.png from the data folder, and the file must exist on disk.
		Assert.Contains ("putExtra(android.intent.extra.STREAM, file://" + Application.persistentDataPath + "/Screenshot.png)", intent);
		Assert.True (System.IO.File.Exists (Application.persistentDataPath + "/Screenshot.png"));
	}

	[Fact]
	public void NoAdsPlaysClickSound () {
		Menu ();
		Play.Sounds ();
		// No ads only plays the click sound.
		Play.Click ("/menu_canvas/button_noads");
		Assert.Equal (new[] { "audio_02" }, Play.Sounds ());
	}

	[Fact]
	public void BoughtGemsComeInStepsOfFifty () {
		Menu (10);
		// Calls the purchase callback directly. Gems rise 50 at a time, 10 to 60 by 0.1 s and 110
		// by 0.6 s, and 110 is saved.
		GameObject.Find ("/drone").GetComponent<MenuDroneMove> ().gotGems ("120");
		Host.Wait (0.1f);
		Assert.Equal ("60", Play.Text ("/menu_canvas/gemVal"));
		Host.Wait (0.5f);
		Assert.Equal ("110", Play.Text ("/menu_canvas/gemVal"));
		Assert.Equal (Play.Encode (110), Play.SavedGems);
	}

	[Fact]
	public void PhoneIsNotAnAndroidTV () {
		Menu ();
		// On the test host the check returns false and writes its reason to the log.
		Assert.False (Play.At ("/menu_canvas/button_rank").GetComponent<MenuButtonClick> ().detectAndroidTV ());
		Assert.Contains ("drdebug This is NOT an AndroidTV device", Host.Log);
	}
}

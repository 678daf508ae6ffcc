using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Runtime.InteropServices;
using System.IO;
using GoogleMobileAds.Api;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class MenuButtonClick : MonoBehaviour {
    [DllImport ("__Internal")]
	private static extern void _noadsButtonClick();

	[DllImport ("__Internal")]
	private static extern void _loadAdInterstitial();

	[DllImport ("__Internal")]
	private static extern void _showAdInterstitial();

	[DllImport ("__Internal")]
	private static extern void _rateButtonClick();

	[DllImport ("__Internal")]
	private static extern void _rankButtonClick(string category);

	[DllImport ("__Internal")]
	private static extern void _shareButtonClick();

	[DllImport ("__Internal")]
	private static extern void _reportHighScore(int score, string category);

    MenuDroneMove mdm;

    static InterstitialAd interstitial;

    public static void noadsButtonClick() {
    }

    public static void loadAdInterstitial()
	{

                    #if UNITY_ANDROID
		string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
                    #elif UNITY_IOS
		string adUnitId = "xx";
                    #else
		string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
                    #endif

		// Initialize an InterstitialAd.
		interstitial = new InterstitialAd(adUnitId);
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build ();

		// Load the interstitial with the request.
		interstitial.LoadAd (request);
	}
	public static void showAdInterstitial()
	{
		if (interstitial.IsLoaded ()) {
			interstitial.Show();
		}
	}

	public static void rateButtonClick() {
        Application.OpenURL("market://details?id=com.pelvolia.DroneRacing");
	}

	public static void rankButtonClick(string category) {
        if (category.Length > 0) {
            GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(category);
        } else {
            Social.ShowLeaderboardUI();
        } 

    }

	public static void shareButtonClick()
	{
		if (Application.platform == RuntimePlatform.Android) {
			AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
			intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));
			
			AndroidJavaClass uriClass = new AndroidJavaClass ("android.net.Uri");
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject> ("parse", "file://" + Application.persistentDataPath + "/Screenshot.png");
			
			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_STREAM"), uriObject);
			
			intentObject.Call<AndroidJavaObject> ("setType", "text/plain");
			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), "Drone Racing - Quadcopter FPV racing simulator game! Try to beat my high score. Get it from iOS https://ios.droneapp.example or Android https://android.droneapp.example");
			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_SUBJECT"), "Drone Racing");
			intentObject.Call<AndroidJavaObject> ("setType", "image/jpeg");
			
			// Start Share
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call ("startActivity", intentObject);
		}
	}
	
	public static void reportHighScore(int score, string category) {
		if (Application.platform != RuntimePlatform.OSXEditor) {
			Social.ReportScore(score, category, success => {
			});
		}
	}

    public bool detectAndroidTV() {
        bool ret = false;

        AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass context = new AndroidJavaClass ("android.content.Context");
        AndroidJavaObject uiModeService = context.GetStatic<AndroidJavaObject> ("UI_MODE_SERVICE");

        AndroidJavaObject uiModeManager = currentActivity.Call<AndroidJavaObject> ("getSystemService", uiModeService);
        int currentMode = uiModeManager.Call<int> ("getCurrentModeType");

        AndroidJavaClass context1 = new AndroidJavaClass ("android.content.res.Configuration");
        int UI_MODE_TYPE_TELEVISION = context1.GetStatic<int> ("UI_MODE_TYPE_TELEVISION");

        if (UI_MODE_TYPE_TELEVISION == currentMode) {
            Debug.Log("drdebug This is an AndroidTV device");
            ret = true;
        }
        else {
            Debug.Log("drdebug This is NOT an AndroidTV device");
            ret = false;
        }

        return ret;
    }

    // Use this for initialization
    void Start () {
        mdm = GameObject.FindGameObjectWithTag ("dr_drone").GetComponent<MenuDroneMove> ();
    }

	public void audioMute() {

        Sprite sUnmute = MenuDroneMove.menuTextures[9];
        Sprite sMute = MenuDroneMove.menuTextures [10];

        Image imgSound = gameObject.transform.GetChild (0).GetComponentInChildren<Image>();

        if (imgSound.sprite.name == "menu_text_11") {
            AudioFX.mute (true);
            PlayerPrefsX.SetBool("dr_prefsX_mute", true);
            imgSound.sprite = sMute;
        }
        else {
            AudioFX.mute (false);
            PlayerPrefsX.SetBool("dr_prefsX_mute", false);
            imgSound.sprite = sUnmute;
            AudioFX.buttonSound();
        }
    }

	public void startGame() {

	}

	public void startGameNoob() {

        if (mdm.gotGiftAnimRuning) {
            return;
        }

        mdm.startGame (1);
	}

	public void startGamePro() {

        if (mdm.gotGiftAnimRuning) {
            return;
        }

        mdm.startGame (3);

	}

	public void gift() {

		AudioFX.buttonSound ();

        Vungle.playAd(false, string.Empty, 6);
    }

    public void giftNewA() {
        AudioFX.bestScoreSound();
        mdm.gotGiftNewA();
    }

    public void noads() {
        AudioFX.buttonSound();
        noadsButtonClick();
    }

    public void rank() {
        AudioFX.buttonSound();
        rankButtonClick(string.Empty);
    }

    public void rate() {

        AudioFX.buttonSound();
        rateButtonClick();

    }

    IEnumerator gotScreenshot () {
		for (int i = 0; i < 10; i++) {
			yield return new WaitForSeconds (0.2f);
			if (File.Exists (Application.persistentDataPath + "/Screenshot.png")) {
				shareButtonClick ();
				break;
			}
		}

		transform.Find ("/menu_canvas").GetComponent<Canvas> ().enabled = true;

		yield break;
	}

	public void share() {

		AudioFX.buttonSound ();

		transform.Find ("/menu_canvas").GetComponent<Canvas> ().enabled = false;

		if (File.Exists(Application.persistentDataPath + "/Screenshot.png")) {

			File.Delete(Application.persistentDataPath + "/Screenshot.png");
		}
		
		Application.CaptureScreenshot("Screenshot.png");

        StartCoroutine (gotScreenshot ());


	}


	public void refit() {

		AudioFX.buttonSound ();

		mdm.refitPanel.SetActive(true);


	}

    public void closeRefit() {
        AudioFX.cancelSound ();

		mdm.refitPanel.SetActive (false);


	}

    public void bigStuntsButtonClick() {
        AudioFX.cancelSound();

        gameObject.SetActive(false);
    }

    public void stuntsButtonClick() {

        int i = int.Parse(gameObject.name.Substring(gameObject.name.Length - 1));

        Text txtPrice = gameObject.GetComponentInChildren<Text>();

        if (mdm.stuntsArray[i] == 1) {
            AudioFX.selectSound();

            Transform tfThis = mdm.refitPanel.transform.Find("Button_bigstunt_" + i);
            tfThis.gameObject.SetActive(true);


        } else {

            int price = int.Parse(txtPrice.text);
            
            if (mdm.addGem(-price, true)) {

                AudioFX.buySound();

                mdm.stuntsArray[i] = 1;
                mdm.saveData();
                gameObject.transform.GetChild(0).gameObject.SetActive(false);
                gameObject.transform.GetChild(1).gameObject.SetActive(false);
                gameObject.GetComponent<Image>().color = mdm.buttonLightColor;

            } else {
                AudioFX.cancelSound();
            }


        }


    }

    public void bodyColoursButtonClick() {

        int i = int.Parse(gameObject.name.Substring(gameObject.name.Length - 1));

        Text txtPrice = gameObject.GetComponentInChildren<Text>();

        if (mdm.bodyColoursArray[i] == 1) {
            AudioFX.selectSound();
            Renderer r = mdm.gameObject.transform.Find("Plane").gameObject.GetComponent<Renderer>();
            r.sharedMaterials[0].SetTexture("_MainTex", Resources.Load<Texture>("body_text_" + i));
            mdm.bodyColoursCurrent = i;
            mdm.saveData();

            for (int j = 0; j < mdm.bodyColoursArray.Length; j++) {
                if (mdm.bodyColoursArray[j] == 1) {
                    Transform tf = mdm.refitPanel.transform.Find("Scroll View/Viewport/Content/Button_bodycolour_" + j);
                    tf.GetChild(2).gameObject.SetActive(false);
                }

            }

            gameObject.transform.GetChild(2).gameObject.SetActive(true);


        } else {

            int price = int.Parse(txtPrice.text);

            if (mdm.addGem(-price, true)) {
                AudioFX.buySound();

                mdm.bodyColoursArray[i] = 1;
                mdm.saveData();
                gameObject.transform.GetChild(0).gameObject.SetActive(false);
                gameObject.transform.GetChild(1).gameObject.SetActive(false);
                gameObject.GetComponent<Image>().color = mdm.buttonLightColor;
            } else {
                AudioFX.cancelSound();
            }
        }


    }

    public void propellerColoursButtonClick() {

        int i = int.Parse(gameObject.name.Substring(gameObject.name.Length - 1));

        Text txtPrice = gameObject.GetComponentInChildren<Text>();

        if (mdm.propColoursArray[i] == 1) {
            AudioFX.selectSound();

            Renderer r = mdm.gameObject.transform.Find("Cylinder.001").gameObject.GetComponent<Renderer>();
            r.sharedMaterials[0].SetTexture("_MainTex", Resources.Load<Texture>("propeller_text_" + i));
            mdm.propColoursCurrent = i;
            mdm.saveData();

            for (int j = 0; j < mdm.propColoursArray.Length; j++) {
                if (mdm.propColoursArray[j] == 1) {
                    Transform tf = mdm.refitPanel.transform.Find("Scroll View/Viewport/Content/Button_propcolour_" + j);
                    tf.GetChild(2).gameObject.SetActive(false);
                }

            }

            gameObject.transform.GetChild(2).gameObject.SetActive(true);



        } else {


            int price = int.Parse(txtPrice.text);

            if (mdm.addGem(-price, true)) {
                AudioFX.buySound();

                mdm.propColoursArray[i] = 1;
                mdm.saveData();
                gameObject.transform.GetChild(0).gameObject.SetActive(false);
                gameObject.transform.GetChild(1).gameObject.SetActive(false);
                gameObject.GetComponent<Image>().color = mdm.buttonLightColor;
            } else {
                AudioFX.cancelSound();
            }
        }


    }

    public void strutColoursButtonClick() {

        int i = int.Parse(gameObject.name.Substring(gameObject.name.Length - 1));

        Text txtPrice = gameObject.GetComponentInChildren<Text>();

        if (mdm.strutColoursArray[i] == 1) {
            AudioFX.selectSound();

            Transform tf = mdm.refitPanel.transform.Find("Scroll View/Viewport/Content/Button_strutcolour_" + i);
            Renderer r = mdm.gameObject.transform.Find("Plane").gameObject.GetComponent<Renderer>();
            r.sharedMaterials[1].color = tf.GetComponent<Button>().colors.normalColor;

            mdm.strutColoursCurrent = i;
            mdm.saveData();

            for (int j = 0; j < mdm.strutColoursArray.Length; j++) {
                if (mdm.strutColoursArray[j] == 1) {
                    tf = mdm.refitPanel.transform.Find("Scroll View/Viewport/Content/Button_strutcolour_" + j);
                    tf.GetChild(2).gameObject.SetActive(false);
                }

            }

            gameObject.transform.GetChild(2).gameObject.SetActive(true);

        } else {


            int price = int.Parse(txtPrice.text);

            if (mdm.addGem(-price, true)) {
                AudioFX.buySound();

                mdm.strutColoursArray[i] = 1;
                mdm.saveData();
                gameObject.transform.GetChild(0).gameObject.SetActive(false);
                gameObject.transform.GetChild(1).gameObject.SetActive(false);
                gameObject.GetComponent<Image>().color = mdm.buttonLightColor;
            } else {
                AudioFX.cancelSound();
            }

        }


    }

    public void ledColoursButtonClick() {

        int i = int.Parse(gameObject.name.Substring(gameObject.name.Length - 1));

        Text txtPrice = gameObject.GetComponentInChildren<Text>();

        if (mdm.ledColoursArray[i] == 1) {
            AudioFX.selectSound();

            Transform tf = mdm.refitPanel.transform.Find("Scroll View/Viewport/Content/Button_ledcolour_" + i);
            Color c = tf.GetComponent<Button>().colors.normalColor;

            Renderer r = mdm.gameObject.transform.Find("deng_left").gameObject.GetComponent<Renderer>();
            r.sharedMaterials[0].SetColor("_EmissionColor", c);

            Light[] allLights = mdm.gameObject.transform.GetComponentsInChildren<Light>();
            if (allLights.Length == 2) {
                allLights[0].color = c;
                allLights[1].color = c;
            }

            TrailRenderer[] allTrailRen = mdm.gameObject.transform.GetComponentsInChildren<TrailRenderer>(true);
            if (allTrailRen.Length == 2) {
                c.a = 0.3f;
                allTrailRen[0].sharedMaterials[0].SetColor("_TintColor", c);
            }

            mdm.ledColoursCurrent = i;
            mdm.saveData();

            for (int j = 0; j < mdm.ledColoursArray.Length; j++) {
                if (mdm.ledColoursArray[j] == 1) {
                    tf = mdm.refitPanel.transform.Find("Scroll View/Viewport/Content/Button_ledcolour_" + j);
                    tf.GetChild(2).gameObject.SetActive(false);
                }

            }

            gameObject.transform.GetChild(2).gameObject.SetActive(true);
        } else {

            int price = int.Parse(txtPrice.text);

            if (mdm.addGem(-price, true)) {
                AudioFX.buySound();

                mdm.ledColoursArray[i] = 1;
                mdm.saveData();
                gameObject.transform.GetChild(0).gameObject.SetActive(false);
                gameObject.transform.GetChild(1).gameObject.SetActive(false);
                gameObject.GetComponent<Image>().color = mdm.buttonLightColor;
            } else {
                AudioFX.cancelSound();
            }

        }


    }




}

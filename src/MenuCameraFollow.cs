using UnityEngine;
using GoogleMobileAds.Api;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class MenuCameraFollow : MonoBehaviour {

    public GameObject drone;

    static bool adReadyToShow = false;

    void Awake() {
        Application.targetFrameRate = 60;

        #if UNITY_ANDROID
		string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
        #elif UNITY_IOS
		string adUnitId = "xx";
        #else
		string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
        #endif

        // Banner 
        BannerView bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the banner with the request.
        bannerView.LoadAd(request);

        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = false;
        GooglePlayGames.PlayGamesPlatform.Activate();
        Social.localUser.Authenticate((bool success) => {
        });

    }


    // Use this for initialization
    void Start () {

        Vungle.init("YOUR_VUNGLE_ANDROID_APP_ID", "YOUR_VUNGLE_IOS_APP_ID", "Test_Windows");
        Vungle.adPlayableEvent += (isAdAvailable) => {

            if (isAdAvailable) {
                adReadyToShow = true;
            } else {
                adReadyToShow = false;
            }

            GameObject menuCanvas = GameObject.FindGameObjectWithTag("dr_menucanvas");
            if (menuCanvas != null) {
                Transform btnGift = menuCanvas.transform.Find("refit_panel/button_gift");
                if (isAdAvailable) {
                    if (btnGift != null) {
                        btnGift.gameObject.SetActive(true);
                    }
                } else {
                    if (btnGift != null) {
                        btnGift.gameObject.SetActive(false);
                    }
                }
            }

        };
        Vungle.onAdStartedEvent += () => {


            if (!PlayerPrefsX.GetBool("dr_prefsX_mute", false)) {
                AudioFX.mute(true);
            }

            Transform btnGift = GameObject.FindGameObjectWithTag("dr_menucanvas").transform.Find("refit_panel/button_gift");
            btnGift.gameObject.SetActive(false);

        };
        Vungle.onAdFinishedEvent += (AdFinishedEventArgs args) => {

            if (!PlayerPrefsX.GetBool("dr_prefsX_mute", false)) {
                AudioFX.mute(false);
            }

            if (args.IsCompletedView) {
                MenuDroneMove mdm = GameObject.FindGameObjectWithTag("dr_drone").GetComponent<MenuDroneMove>();
                mdm.gotGift();
            }

        };

        if (adReadyToShow) {
            Transform btnGift = GameObject.FindGameObjectWithTag("dr_menucanvas").transform.Find("refit_panel/button_gift");
            btnGift.gameObject.SetActive(true);
        }

        //start game button is bottom left of screen
        //tablet default height : width is 4:3, have to change y pos and size
        //phone default is 16:9
        float scWH = (float)Screen.width/Screen.height;
        if (scWH < (float)16/9) {
            float scale = (float)16/9 - (float)Screen.width/Screen.height;

            Transform tf = transform.Find("/menu_canvas/button_start_scene1");
            Vector3 v = tf.position;
            v.y += v.y*1f*scale;
            tf.position = v;

            tf = transform.Find("/menu_canvas/button_start_scene2");
            v = tf.position;
            v.y += v.y*1f*scale;
            tf.position = v;
        }

    }

    // Update is called once per frame
    void Update () {

        transform.LookAt(drone.transform);

        transform.Translate(Vector3.right * Time.deltaTime * 0.5f);
    }
}

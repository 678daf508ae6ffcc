/*
 * Runs the main menu scene: the drone flies right forever past a chain of houses, while the same
 * component loads saved gems, high scores, unlocked stunts and drone colours from PlayerPrefs and
 * applies them to the UI and the drone's materials. Start must run first, since it fills the
 * unlock arrays that initButtons reads and places the first house that Update extends. Gem gains
 * run as coroutines that call addGem in small unsaved steps and save once at the end, with
 * gotGiftAnimRuning keeping them from overlapping. saveData writes the unlock arrays back under
 * the keys Start reads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class MenuDroneMove : MonoBehaviour {

	public GameObject goHouse;
	public Color houseColor;

	/// <summary>
	/// Distance between consecutive houses along x; housePosXoff shifts every house ahead of its
	/// threshold.
	/// </summary>
	private static float houseLengthX = 1000f;
	private static float housePosXoff = 450f;

	/// <summary>
	/// The x the drone must pass before the next house spawns; it starts at 0, so the first frame
	/// past x = 0 spawns one.
	/// </summary>
	private float housePosX;
	private List<GameObject> houseList;

	public GameObject startText;
	private bool waitForInput = true;
	/// <summary>
	/// Also the period of the gift button flash in Update and of the start text toggle.
	/// </summary>
	private static float waitForInputTime = 1f;

	public Text hscoreValHard;
	public Text hscoreValNormal;
	public Text hscoreValEasy;
	/// <summary>
	/// Static, so the gem count outlives this object and scene loads within one run.
	/// </summary>
	public static int GEM_VAL;
	public Text gemVal;
	public Color gemValColorA;
	public Color gemValColorB;
	public Color textNormalColor;

	public Color buttonDarkColor;
	public Color buttonLightColor;

	public GameObject refitPanel;
	public GameObject buttonGiftNewA;

	public int[] stuntsArray;
	public int[] bodyColoursArray;
	public int bodyColoursCurrent;
	public int[] propColoursArray;
	public int propColoursCurrent;
	public int[] strutColoursArray;
	public int strutColoursCurrent;
	public int[] ledColoursArray;
	public int ledColoursCurrent;

	/// <summary>
	/// Set while a gem coroutine runs; gotGift, gotGiftNewA and gotGems ignore calls while it is
	/// true.
	/// </summary>
	public bool gotGiftAnimRuning;

	//sprites
	public static Sprite[] menuTextures;

	void Awake(){
	}

	// Use this for initialization
	void Start () {

		waitForInput = true;

		gotGiftAnimRuning = false;

		// Gems are stored as Base64 of the decimal text, the format addGem writes; int.Parse
		// throws if the decoded text is not a number.
		string h = PlayerPrefs.GetString( "dr_prefs_vgm", string.Empty);
		if( h.Length > 0){
			h = System.Text.Encoding.UTF8.GetString( System.Convert.FromBase64String(h));		
			GEM_VAL = int.Parse( h );
			gemVal.text = GEM_VAL.ToString();
		}

		// High scores are shown as the decoded text without parsing.
		h = PlayerPrefs.GetString( "dr_prefs_vhs_1", string.Empty);
		if( h.Length > 0){
			h = System.Text.Encoding.UTF8.GetString( System.Convert.FromBase64String(h));		
			hscoreValHard.text = h;
		}

		h = PlayerPrefs.GetString( "dr_prefs_vhs_2", string.Empty);
		if( h.Length > 0){
			h = System.Text.Encoding.UTF8.GetString( System.Convert.FromBase64String(h));		
			hscoreValNormal.text = h;
		}

		h = PlayerPrefs.GetString( "dr_prefs_vhs_3", string.Empty);
		if( h.Length > 0){
			h = System.Text.Encoding.UTF8.GetString( System.Convert.FromBase64String(h));		
			hscoreValEasy.text = h;
		}

		// zero1 is the default value and zero2 the array size passed to GetIntArray: 2 for stunts,
		// 5 for each colour list.
		int zero1 = 0;
		int zero2 = 2;

		//stunts
		stuntsArray = PlayerPrefsX.GetIntArray( "dr_prefsX_stunts", zero1, zero2);


		//torso colours
		zero2 = 5;

		bodyColoursArray = PlayerPrefsX.GetIntArray( "dr_prefsX_bodycolours", zero1, zero2);
		// A stored array shorter than five is copied over the start of a five-long array read from
		// another key, so indexes up to 4 stay in range.
		if( bodyColoursArray.Length < zero2){
			//allow for version changes	

			int[] newTColArr0 = PlayerPrefsX.GetIntArray( "dr_prefsX_nothinggg", zero1, zero2);
			bodyColoursArray.CopyTo( newTColArr0, 0);
			bodyColoursArray = newTColArr0;
		}
		// Index 0 is forced unlocked, so initButtons always lights the first colour button.
		bodyColoursArray[0] = 1; //always there

		bodyColoursCurrent = PlayerPrefs.GetInt("dr_prefsX_bodycolours_cur", zero1);


		//prop colours
		zero2 = 5;

		propColoursArray = PlayerPrefsX.GetIntArray( "dr_prefsX_propcolours", zero1, zero2);
		if( propColoursArray.Length < zero2){
			//allow for version changes	

			int[] propColoursArray2 = PlayerPrefsX.GetIntArray( "dr_prefsX_nothinggg", zero1, zero2);
			propColoursArray.CopyTo( propColoursArray2, 0);
			propColoursArray = propColoursArray2;
		}
		propColoursArray[0] = 1; //always there

		propColoursCurrent = PlayerPrefs.GetInt("dr_prefsX_propcolours_cur", zero1);


		//strut colours
		zero2 = 5;

		strutColoursArray = PlayerPrefsX.GetIntArray( "dr_prefsX_strutcolours", zero1, zero2);
		if( strutColoursArray.Length < zero2){
			//allow for version changes	

			int[] strutColoursArray2 = PlayerPrefsX.GetIntArray( "dr_prefsX_nothinggg", zero1, zero2);
			strutColoursArray.CopyTo( strutColoursArray2, 0);
			strutColoursArray = strutColoursArray2;
		}
		strutColoursArray[0] = 1; //always there

		strutColoursCurrent = PlayerPrefs.GetInt("dr_prefsX_strutcolours_cur", zero1);


		//led colours
		zero2 = 5;

		ledColoursArray = PlayerPrefsX.GetIntArray( "dr_prefsX_ledcolours", zero1, zero2);
		if( ledColoursArray.Length < zero2){
			//allow for version changes	

			int[] ledColoursArray2 = PlayerPrefsX.GetIntArray( "dr_prefsX_nothinggg", zero1, zero2);
			ledColoursArray.CopyTo( ledColoursArray2, 0);
			ledColoursArray = ledColoursArray2;
		}
		ledColoursArray[0] = 1; //always there

		ledColoursCurrent = PlayerPrefs.GetInt("dr_prefsX_ledcolours_cur", zero1);

		// Needs the arrays and current indexes loaded above.
		initButtons();


		//set drone body texture
		Renderer rend = transform.Find("Plane").gameObject.GetComponent<Renderer>(); 
		// Setting the texture on sharedMaterials changes the material itself, so every renderer
		// using it changes too.
		rend.sharedMaterials[0].SetTexture ("_MainTex", Resources.Load<Texture> ("body_text_"+bodyColoursCurrent));


		//set drone prop colours
		rend = transform.Find("Cylinder.001").gameObject.GetComponent<Renderer>(); 
		rend.sharedMaterials[0].SetTexture ("_MainTex", Resources.Load<Texture> ("propeller_text_"+propColoursCurrent));


		//set drone strut colours
		//get strut colour material
		Transform wd = refitPanel.transform.Find("Scroll View/Viewport/Content/Button_strutcolour_"+strutColoursCurrent);

		//set
		rend = transform.Find("Plane").gameObject.GetComponent<Renderer>(); 
		// The strut colour is taken from the normal colour of the matching refit button, so the
		// button defines the drone colour; a missing button makes wd null and this line throws.
		rend.sharedMaterials[1].color = wd.GetComponent<Button>().colors.normalColor;

		//set drone led colours
		//get led colour material
		wd = refitPanel.transform.Find("Scroll View/Viewport/Content/Button_ledcolour_"+ledColoursCurrent);
		Color ledColor = wd.GetComponent<Button>().colors.normalColor;
		//set
		rend = transform.Find("deng_left").gameObject.GetComponent<Renderer>(); 
		rend.sharedMaterials[0].SetColor("_EmissionColor", ledColor);
		rend = transform.Find("deng_right").gameObject.GetComponent<Renderer>(); 
		rend.sharedMaterials[0].SetColor("_EmissionColor", ledColor);
		Light[] lightArr = transform.GetComponentsInChildren<Light> ();
		// Lights and trails are only tinted when exactly two are found.
		if( lightArr.Length == 2) {
			lightArr [0].color = ledColor;
			lightArr [1].color = ledColor;
		}
		TrailRenderer[] trailArr = transform.GetComponentsInChildren<TrailRenderer> (true);
		if( trailArr.Length == 2) {
			// The trails get the LED colour at alpha 0.3.
			ledColor.a = 0.3F;
			trailArr [0].sharedMaterials[0].SetColor("_TintColor", ledColor);
			trailArr [1].sharedMaterials[0].SetColor("_TintColor", ledColor);
		}

		if (menuTextures == null) {
			// Loaded once per run, since the array is static.
			menuTextures = Resources.LoadAll<Sprite> ("menu_text");
		}

		//set sound img
		Image snd_img = GameObject.Find("/menu_canvas/button_sound/Image").GetComponent<Image>();
		Sprite snd_normal = menuTextures[9];
		Sprite snd_mute = menuTextures[10];
		// The stored mute flag sets both the audio state and the icon: sprite 10 when muted,
		// sprite 9 otherwise.
		if (PlayerPrefsX.GetBool ("dr_prefsX_mute", false)) {
			AudioFX.mute(true);
			snd_img.sprite = snd_mute;
		} else {
			AudioFX.mute(false);
			snd_img.sprite = snd_normal;
		}

		houseList = new List<GameObject>();

		GameObject h0 = (GameObject)Instantiate (goHouse, new Vector3(housePosXoff, 0F, 0F), Quaternion.identity);
		Renderer r = h0.transform.GetChild(0).gameObject.GetComponent<Renderer> ();
		// Because this sets the shared material, houses spawned later in Update show the colour
		// only if they share that material.
		r.sharedMaterial.color = houseColor;
		houseList.Add (h0);

		// The gift button shows until gotGiftNewA stores 1 under this key.
		if (PlayerPrefs.GetInt ("dr_prefs_giftnewa", 0) == 0) {
			buttonGiftNewA.SetActive (true);
		}
	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate (Vector3.right * 30F * Time.deltaTime);

		// Example: the drone passes x = 0, housePosX becomes 1000 and a house spawns at 1450,
		// after the first one at 450.
		if (transform.position.x > housePosX) {
			housePosX += houseLengthX;
			GameObject house = (GameObject)Instantiate (goHouse, new Vector3 ( housePosX + housePosXoff, 0f,  0f), Quaternion.identity);
			houseList.Add (house);
		}

		// Keeps at most three houses: adding a fourth destroys the oldest.
		if (houseList.Count > 3) {
			Destroy (houseList[0]);
			houseList.RemoveAt (0);
		}

		if (buttonGiftNewA.activeSelf) {
			//flash gift button
			Image wi = buttonGiftNewA.GetComponent<Image> ();

			// With a period of 1, Time.time = 1.25 gives PingPong 0.75, so the button is 75% of
			// the way from white to gray.
			float f = Mathf.PingPong (Time.time, waitForInputTime) / waitForInputTime;
			wi.color = Color.Lerp (Color.white, Color.gray, f);
		}
	}

	void LateUpdate(){
	}

	public void startGame( int sval){
        // Entering a different scene from last time turns the tutorial back on.
        if (DroneControls.PLAYER_SCRENE != sval)
        {
            ObjectSpawner.showTutorial = true;
        }
		DroneControls.PLAYER_SCRENE = sval;
        DroneControls.PLAYER_STATUS = 0;
		// The scene name is built from the index: sval = 2 loads "dr02".
		SceneManager.LoadScene("dr0" + sval, LoadSceneMode.Single);
	}

	IEnumerator startFlash(){
		while (true) {
			yield return new WaitForSeconds (waitForInputTime);

			// Input is accepted only after the first full wait.
			waitForInput = false;

			if (startText.activeSelf) {
				startText.SetActive (false);
			} else {
				startText.SetActive (true);
			}
		}
	}

	IEnumerator changeGemValColor(){
		yield return new WaitForSeconds ( 1F);

		// Ends the red or green flash that addGem starts.
		gemVal.color = textNormalColor;
	}
		
	IEnumerator gotGiftAnim(){

		gotGiftAnimRuning = true;

		// Adds 20 gems one at a time, one every 0.06 s, then addGem(0, true) saves the final total
		// once.
		for (int i = 0; i < 20; i++) {

			yield return new WaitForSeconds (0.06F);

			AudioFX.getGemSound();
			addGem (1, false);

		}
		addGem (0, true);

		gotGiftAnimRuning = false;
	}

	public void gotGift(){
		if (!gotGiftAnimRuning) {
			StartCoroutine (gotGiftAnim ());
		}
	}

	IEnumerator gotGiftAnimNewA(){

		gotGiftAnimRuning = true;

		// Adds 250 gems, five per step over 50 steps.
		for (int i = 0; i < 50; i++) {

			yield return new WaitForSeconds (0.06F);

			AudioFX.getGemSound();
			addGem (5, false);

		}
		addGem (0, true);

		gotGiftAnimRuning = false;
	}

	public void gotGiftNewA(){
		// A press during another animation is ignored, so the gift stays unclaimed.
		if (!gotGiftAnimRuning) {
			// The claim is saved before the animation, so closing the menu mid-way still leaves
			// the gift claimed.
			PlayerPrefs.SetInt ("dr_prefs_giftnewa", 1);
			buttonGiftNewA.SetActive (false);
			StartCoroutine (gotGiftAnimNewA ());
		}
	}


	IEnumerator gotGemsAnim( int gemsCount){

		gotGiftAnimRuning = true;

		// Integer division keeps only whole batches of 50: 120 gives two steps and adds 100 gems.
		int per = gemsCount / 50;

		for (int i = 0; i < per; i++) {

			yield return new WaitForSeconds (0.06F);

			AudioFX.getGemSound();
			addGem (50, false);

		}
		addGem (0, true);

		gotGiftAnimRuning = false;
	}


	public void gotGems( string gemsCount){
		if (!gotGiftAnimRuning) {
			// int.Parse throws on text that is not a whole number.
			StartCoroutine (gotGemsAnim ( int.Parse(gemsCount)));
		}
	}

	/// <summary>
	/// Spends gems when val is negative. With 30 gems, val = -50 flashes gemValColorB, changes
	/// nothing and returns false; val = -20 flashes gemValColorA and leaves 10. Positive val just
	/// adds.
	/// </summary>
	public bool addGem( int val, bool saveData=true){
		if (val < 0 && GEM_VAL < -val) {
			gemVal.color = gemValColorB;
			StartCoroutine (changeGemValColor ());
			return false;
		} else if (val < 0) {
			gemVal.color = gemValColorA;
			StartCoroutine (changeGemValColor ());
		}
		GEM_VAL += val;
		// Clamps the total so it never goes below 0.
		GEM_VAL = Mathf.Max (0, GEM_VAL);
		gemVal.text = GEM_VAL.ToString ();
		//save current score
		if (saveData) {
			// Written in the Base64 text format that Start decodes.
			PlayerPrefs.SetString ("dr_prefs_vgm", System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes ((GEM_VAL + "").ToString())));
		}
		return true;
	}

	/// <summary>
	/// Stores each unlock array and current index under the keys Start reads; the stunts array has
	/// no current index.
	/// </summary>
	public void saveData(){
		//stunts
		PlayerPrefsX.SetIntArray( "dr_prefsX_stunts", stuntsArray);

		//torso colours		
		PlayerPrefsX.SetIntArray( "dr_prefsX_bodycolours", bodyColoursArray);
		PlayerPrefs.SetInt("dr_prefsX_bodycolours_cur", bodyColoursCurrent);

		//prop colours		
		PlayerPrefsX.SetIntArray( "dr_prefsX_propcolours", propColoursArray);
		PlayerPrefs.SetInt("dr_prefsX_propcolours_cur", propColoursCurrent);

		//strut colours		
		PlayerPrefsX.SetIntArray( "dr_prefsX_strutcolours", strutColoursArray);
		PlayerPrefs.SetInt("dr_prefsX_strutcolours_cur", strutColoursCurrent);

		//led colours		
		PlayerPrefsX.SetIntArray( "dr_prefsX_ledcolours", ledColoursArray);
		PlayerPrefs.SetInt("dr_prefsX_ledcolours_cur", ledColoursCurrent);
	}

	//buttons state
	void initButtons(){
		//stunts
		for (int i = 0; i < stuntsArray.Length; i++){
			// A value of 1 means unlocked: the first two children of the button are hidden and its
			// background lightened. The array index must match an existing button name, or Find
			// returns null and the next line throws.
			if (stuntsArray [i] == 1) {
                Transform wd = refitPanel.transform.Find("Scroll View/Viewport/Content/Button_stunt_" + i);
				wd.GetChild(0).gameObject.SetActive (false);
				wd.GetChild(1).gameObject.SetActive (false);
				wd.GetComponent<Image> ().color = buttonLightColor;
			}
		}
		//body
		for (int i = 0; i < bodyColoursArray.Length; i++){
			if (bodyColoursArray [i] == 1) {
				Transform wd = refitPanel.transform.Find ("Scroll View/Viewport/Content/Button_bodycolour_" + i);
				wd.GetChild (0).gameObject.SetActive (false);
				wd.GetChild (1).gameObject.SetActive (false);
				wd.GetComponent<Image> ().color = buttonLightColor;
				// Only the selected colour shows its third child.
				if (i == bodyColoursCurrent) {
					wd.GetChild (2).gameObject.SetActive (true);
				}
			}
		}
		//prop
		for (int i = 0; i < propColoursArray.Length; i++){
			if (propColoursArray [i] == 1) {
				Transform wd = refitPanel.transform.Find ("Scroll View/Viewport/Content/Button_propcolour_" + i);
				wd.GetChild (0).gameObject.SetActive (false);
				wd.GetChild (1).gameObject.SetActive (false);
				wd.GetComponent<Image> ().color = buttonLightColor;
				if (i == propColoursCurrent) {
					wd.GetChild (2).gameObject.SetActive (true);
				}
			}
		}
		//strut
		for (int i = 0; i < strutColoursArray.Length; i++){
			if (strutColoursArray [i] == 1) {
				Transform wd = refitPanel.transform.Find ("Scroll View/Viewport/Content/Button_strutcolour_" + i);
				wd.GetChild (0).gameObject.SetActive (false);
				wd.GetChild (1).gameObject.SetActive (false);
				wd.GetComponent<Image> ().color = buttonLightColor;
				if (i == strutColoursCurrent) {
					wd.GetChild (2).gameObject.SetActive (true);
				}
			}
		}
		//led
		for (int i = 0; i < ledColoursArray.Length; i++){
			if (ledColoursArray [i] == 1) {
				Transform wd = refitPanel.transform.Find ("Scroll View/Viewport/Content/Button_ledcolour_" + i);
				wd.GetChild (0).gameObject.SetActive (false);
				wd.GetChild (1).gameObject.SetActive (false);
				wd.GetComponent<Image> ().color = buttonLightColor;
				if (i == ledColoursCurrent) {
					wd.GetChild (2).gameObject.SetActive (true);
				}
			}
		}
	}
}

/*
 * Loads a fixed set of effect clips into static fields and exposes static methods that fire them
 * with PlayOneShot on one shared AudioSource, so effects overlap instead of replacing each other.
 * Start applies the stored mute preference. playLoopSound and stopLoopSound control whatever clip
 * is assigned to the source itself, which this code never sets. Calls made before Awake has run
 * find audioSource still null.
 */
using UnityEngine;

public class AudioFX : MonoBehaviour {

	private static AudioClip buttonClick;
	private static AudioClip gameStart;
	private static AudioClip tapBeep;
	private static AudioClip noBattery;
	private static AudioClip droneCollision;
	private static AudioClip cameraGlitch;
	private static AudioClip getGem;
	private static AudioClip getProp;
	private static AudioClip droneBreak;
	private static AudioClip selectItem;
	private static AudioClip cancelItem;
	private static AudioClip buyItem;
	private static AudioClip bestScore;
	private static AudioClip droneFlipLeft;
	private static AudioClip droneFlipUp;

	private static AudioClip towerMissed;
	
	private static AudioClip[] towerCross;

	private static AudioSource audioSource;
	
	/// <summary>
	/// Loading in Awake makes the clips ready before the Start methods of objects in the same scene
	/// run.
	/// </summary>
	void Awake () {
		audioSource = GetComponent <AudioSource>();
		buttonClick = Resources.Load<AudioClip>("audio/audio_02");
		getGem = Resources.Load<AudioClip>("audio/audio_07");
		getProp = Resources.Load<AudioClip>("audio/audio_08");
		droneBreak = Resources.Load<AudioClip>("audio/audio_17");
		selectItem = Resources.Load<AudioClip>("audio/audio_11");
		cancelItem = Resources.Load<AudioClip>("audio/audio_04");
		buyItem = Resources.Load<AudioClip>("audio/audio_03");
		gameStart = Resources.Load<AudioClip>("audio/audio_12");
		tapBeep = Resources.Load<AudioClip>("audio/audio_09");
		noBattery = Resources.Load<AudioClip>("audio/audio_13");
		droneCollision = Resources.Load<AudioClip>("audio/audio_10");
		droneFlipLeft = Resources.Load<AudioClip>("audio/drone_audio_05");
		droneFlipUp = Resources.Load<AudioClip>("audio/drone_audio_06");
		bestScore = Resources.Load<AudioClip>("audio/audio_18");
		cameraGlitch = Resources.Load<AudioClip>("audio/audio_19");

		// Seven crossing clips, indexed 0 to 6 by towerSound; tower_0 is kept apart as the missed
		// clip.
		towerCross = new AudioClip[7];
		towerCross[0] = Resources.Load<AudioClip>("audio/tower_1");
		towerCross[1] = Resources.Load<AudioClip>("audio/tower_2");
		towerCross[2] = Resources.Load<AudioClip>("audio/tower_3");
		towerCross[3] = Resources.Load<AudioClip>("audio/tower_4");
		towerCross[4] = Resources.Load<AudioClip>("audio/tower_5");
		towerCross[5] = Resources.Load<AudioClip>("audio/tower_6");
		towerCross[6] = Resources.Load<AudioClip>("audio/tower_7");
		
		towerMissed = Resources.Load<AudioClip>("audio/tower_0");
	}

	void Start(){

		// Reads the same preference key AudioDrone uses, so both sources start with one mute
		// state.
		mute (PlayerPrefsX.GetBool ("dr_prefsX_mute", false));
	}

	public static void towerSound(int i)
	{
		// i must be 0 to 6; any other value throws IndexOutOfRangeException and nothing plays.
		audioSource.PlayOneShot(towerCross[i], 1.0F);
	}

	public static void towerMissedSound()
	{
		audioSource.PlayOneShot(towerMissed, 1.0F);
	}

	public static void buttonSound()
	{
		audioSource.PlayOneShot(buttonClick, 1.0F);
	}

	public static void getGemSound()
	{
		audioSource.PlayOneShot(getGem, 1.0F);
	}

	public static void getPropSound()
	{
		audioSource.PlayOneShot(getProp, 1.0F);
	}

	public static void breakSound()
	{
		audioSource.PlayOneShot(droneBreak, 1.0F);
	}

	public static void selectSound()
	{
		audioSource.PlayOneShot(selectItem, 1.0F);
	}

	public static void cancelSound()
	{
		audioSource.PlayOneShot(cancelItem, 1.0F);
	}

	public static void buySound()
	{
		audioSource.PlayOneShot(buyItem, 1.0F);
	}

	public static void startSound()
	{
		audioSource.PlayOneShot(gameStart, 1.0F);
	}

	public static void beepSound()
	{
		audioSource.PlayOneShot(tapBeep, 1.0F);
	}

	public static void nobatterySound()
	{
		audioSource.PlayOneShot(noBattery, 1.0F);
	}

	public static void collisionSound()
	{
		audioSource.PlayOneShot(droneCollision, 1.0F);
	}

	public static void bestScoreSound()
	{
		audioSource.PlayOneShot(bestScore, 1.0F);
	}

	public static void glitchSound()
	{
		// The only effect played at reduced volume; 0.4 scales the clip relative to the source
		// volume.
		audioSource.PlayOneShot(cameraGlitch, 0.4F);
	}
	
	public static void playLoopSound()
	{
		// Play and Stop act on the clip assigned to the AudioSource, not on any of the clips
		// loaded above.
		audioSource.Play();
	}
	
	public static void stopLoopSound()
	{
		audioSource.Stop();
	}

	public static void droneFlipLeftSound()
	{
		audioSource.PlayOneShot(droneFlipLeft, 1.0F);
	}

	public static void droneFlipUpSound()
	{
		audioSource.PlayOneShot(droneFlipUp, 1.0F);
	}

	public static void mute(bool b){
		
		// Muting silences one-shots and the looping clip alike, since all of them play through
		// this source.
		audioSource.mute = b;
	}
}

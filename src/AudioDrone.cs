/*
 * Keeps one looping engine track for the drone in static fields, so other code can switch it
 * through static calls once Awake has bound the AudioSource and loaded the clips. Each switch
 * method restarts playback only when the wanted clip differs from the clip already set, so calling
 * it every frame keeps the track running instead of restarting it.
 */
using UnityEngine;

public class AudioDrone : MonoBehaviour {

	private static AudioClip droneReady;
	private static AudioClip droneFlyStart;
	private static AudioClip droneFlyNormal;
	private static AudioClip droneFlyUp;
	private static AudioClip droneFlyForward;
	private static AudioClip droneFlyCurrent;
	
	private static AudioSource audioSource;

	void Awake () {
		audioSource = GetComponent <AudioSource>();
		droneReady = Resources.Load<AudioClip>("audio/drone_audio_01");
		droneFlyStart = Resources.Load<AudioClip>("audio/drone_audio_04");
		droneFlyNormal = Resources.Load<AudioClip>("audio/drone_audio_01");
		droneFlyUp = Resources.Load<AudioClip>("audio/drone_audio_02");
		droneFlyForward = Resources.Load<AudioClip>("audio/drone_audio_03");

		droneFlyCurrent = droneFlyUp;

	}
	
	void Start () {
		audioSource.volume = 1f;
		mute (PlayerPrefsX.GetBool ("dr_prefsX_mute", false));
	}

	public static void droneReadySound()
	{
	}

	
	public static void droneFlyStartSound()
	{
		if (audioSource.clip != droneFlyStart) {
			audioSource.clip = droneFlyStart;
			audioSource.Play();
		}
	}
	
	public static void droneFlyUpSound()
	{
		// Up and forward both play droneFlyCurrent, which droneFlyNormalSound picks at random each
		// time it starts the normal clip.
		if (audioSource.clip != droneFlyCurrent) {
			audioSource.clip = droneFlyCurrent;
			audioSource.Play();
		}
	}

	public static void droneFlyForwardSound()
	{
		if (audioSource.clip != droneFlyCurrent) {
			audioSource.clip = droneFlyCurrent;
			audioSource.Play();
		}
	}

	public static void droneFlyNormalSound()
	{
		if (audioSource.clip != droneFlyNormal) {
			audioSource.clip = droneFlyNormal;
			audioSource.Play();

			// Outside scene 3 the next clip is drawn with Random.Range(0, 2), which returns only 0
			// or 1, so each is equally likely.
			if (DroneControls.PLAYER_SCRENE != 3) {
				int randomIndex = Random.Range(0, 2);

				if(randomIndex == 0){

					droneFlyCurrent = droneFlyForward;
				}else{

					droneFlyCurrent = droneFlyUp;
				}
			}
		}
	}
	
	public static void droneStopSound()
	{
		audioSource.Stop();
	}
	
	public static void dronePauseSound()
	{
		audioSource.Pause();
	}

	public static void dronePlaySound()
	{
		audioSource.Play();
	}

	public static void mute(bool b){
		
		audioSource.mute = b;
	}
}

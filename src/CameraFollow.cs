/*
 * Moves the main camera after the drone in one of three views held in the static CAMERA_POS. View
 * 1 switches to a separate front camera, and views 2 and 3 keep this camera trailing the drone at
 * offsets that differ per view. Start applies the saved view, switchCamera records a new one and
 * raises a switching flag, and FixedUpdate carries out the change, easing into view 3 and snapping
 * to views 1 and 2. Scene 3 caps the view at 2.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
		public GameObject drone;

		public GameObject goEmpty;

		public static byte CAMERA_POS = 0;

		public Camera frontCamera;
		private bool switching = false;
		public UnityEngine.UI.Text camVal;
		private float switchTime;
	
		private float cameraSpeed = 12f;

		private float camPosOffX = 8;
		private float camPosOffY = 1;
		private float camPosMaxY = 61.2f;

		void Awake ()
		{
				Application.targetFrameRate = 60; 
		}

		// Use this for initialization
		void Start ()
		{

				CAMERA_POS = (byte)PlayerPrefs.GetInt ("dr_prefs_camerapos", 2);

				// Scene 3 allows only views 1 and 2, so a saved view 3 falls back to 2.
				if (DroneControls.PLAYER_SCRENE == 3 && CAMERA_POS > 2) {
						CAMERA_POS = 2;
				}

				// A saved value outside 1 to 3, such as 0, leaves the camera as it was set up in
				// the scene.
				if (CAMERA_POS == 3) {

						Vector3 temp = this.transform.position;
						temp.z = -8f;
						this.transform.position = temp;
						this.transform.rotation = Quaternion.Euler (0, 60, 0);
						this.GetComponent<Camera> ().fieldOfView = 52f; 
						camPosOffX = 6;
						camPosMaxY = 57.2f;
						camPosOffY = 1;
						this.GetComponent<Camera> ().enabled = true;
						frontCamera.gameObject.SetActive (false);
				} else if (CAMERA_POS == 2) {

						Vector3 temp = this.transform.position;
						temp.z = 0;
						this.transform.position = temp;
						this.transform.rotation = Quaternion.Euler (0, 90, 0);
						this.GetComponent<Camera> ().fieldOfView = 40f; 
						camPosOffX = 8;
						camPosMaxY = 61.2f;
						camPosOffY = 1;
	
						this.GetComponent<Camera> ().enabled = true;
						frontCamera.gameObject.SetActive (false);
				} else if (CAMERA_POS == 1) {

						this.GetComponent<Camera> ().enabled = false;
						frontCamera.gameObject.SetActive (true);
				} 
		
				camVal.text = CAMERA_POS.ToString ();
		}
	
		// Update is called once per frame
		void Update ()
		{
		}

		void LateUpdate ()
		{
		
		}

		void FixedUpdate ()
		{
				Vector3 tmpCameraPos = transform.position;

				if (CAMERA_POS != 1) {
						tmpCameraPos.x = drone.transform.position.x - camPosOffX;
						// Height follows the drone one unit above it but stops at camPosMaxY; e.g.
						// a drone at 70 in view 2 gives 61.2.
						tmpCameraPos.y = Mathf.Min (drone.transform.position.y + camPosOffY, camPosMaxY);
			
						if (DroneControls.PLAYER_SCRENE == 3) {
								tmpCameraPos.z = drone.transform.position.z;
						}

						// Lerp with 12 * fixedDeltaTime closes a fixed share of the gap each step,
						// 24% with a 0.02 s step, so the camera eases toward the drone rather than
						// snapping.
						transform.position = Vector3.Lerp (transform.position, tmpCameraPos, cameraSpeed * Time.fixedDeltaTime);
				}
				if (switching) {
						if (CAMERA_POS == 3) {
				
								tmpCameraPos = transform.position;
								tmpCameraPos.z = -8f;
								transform.position = Vector3.Lerp (transform.position, tmpCameraPos, 12f * Time.fixedDeltaTime);
								transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.Euler (0, 60, 0), 12f * Time.fixedDeltaTime);
								this.GetComponent<Camera> ().fieldOfView = 52f;  
								camPosOffX = 6;
								camPosMaxY = 57.2f;
								camPosOffY = 1;
								this.GetComponent<Camera> ().enabled = true;
								frontCamera.gameObject.SetActive (false);
								// Switching into view 3 ends only once z has nearly reached -8 and
								// at least one second has passed since switchCamera, giving the
								// rotation Lerp time to settle.
								if (transform.position.z < -7.999f && Time.fixedTime - switchTime >= 1) {
										switching = false;
								}
						} else if (CAMERA_POS == 2) {
								tmpCameraPos = transform.position;
								tmpCameraPos.z = 0;
								transform.position = tmpCameraPos; 

								transform.rotation = Quaternion.Euler (0, 90, 0);
								this.GetComponent<Camera> ().fieldOfView = 40f;  
								camPosOffX = 8;
								camPosMaxY = 61.2f;
								camPosOffY = 1;
								frontCamera.gameObject.SetActive (false);
								this.GetComponent<Camera> ().enabled = true;
								switching = false;
						} else if (CAMERA_POS == 1) {

								this.GetComponent<Camera> ().enabled = false;
								frontCamera.gameObject.SetActive (true);
								switching = false;
						}
				}
		}

		public void switchCamera (byte cameraPos, bool saveData = true)
		{
				// Requests made during a transition are dropped, so a quick second tap is ignored.
				if (switching) {

						return;
				}

				CAMERA_POS = cameraPos;
		
				switching = true;
				switchTime = Time.fixedTime;

				// With saveData false the view changes for this session only, skipping the label,
				// the stored preference and the spawner reload.
				if (saveData) {
						camVal.text = CAMERA_POS.ToString ();
						PlayerPrefs.SetInt ("dr_prefs_camerapos", (int)CAMERA_POS);

						goEmpty.GetComponent<ObjectSpawner> ().loadSavaData ();
				}
		}

		/// <summary>
		/// Reads the stored view rather than CAMERA_POS, applies the same scene 3 cap, and picks a
		/// leaderboard ID by view and scene; unknown stored values fall back to the view 2 ID.
		/// </summary>
		public static string getCurrentRankID ()
		{
				int cameraPos = PlayerPrefs.GetInt ("dr_prefs_camerapos", 2);

				if (DroneControls.PLAYER_SCRENE == 3 && cameraPos > 2) {
						cameraPos = 2;
				}

				string rankID = "YOUR_LEADERBOARD_ID_CAMERA_2";
				if (cameraPos == 1) {
						if (DroneControls.PLAYER_SCRENE == 3) {
								rankID = "YOUR_LEADERBOARD_ID_PRO_CAMERA_1";
						} else {
								rankID = "YOUR_LEADERBOARD_ID_CAMERA_1";
						}
				} else if (cameraPos == 2) {
						if (DroneControls.PLAYER_SCRENE == 3) {
								rankID = "YOUR_LEADERBOARD_ID_PRO_CAMERA_2";
						} else {
								rankID = "YOUR_LEADERBOARD_ID_CAMERA_2";
						}
				} else if (cameraPos == 3) {
						rankID = "YOUR_LEADERBOARD_ID_CAMERA_3";
				}

				return rankID;
		}

}

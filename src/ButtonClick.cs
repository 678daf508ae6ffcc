/*
 * Handles UI button callbacks during play: pausing and resuming through
 * DroneControls.PLAYER_STATUS and Time.timeScale, reloading or leaving the scene, cycling the
 * camera view, dismissing tutorials and tips, and sharing a screenshot. Status 1 is playing, 2
 * paused and 3 game over, while restart and backHome reset it to 0.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.SceneManagement;

public class ButtonClick : MonoBehaviour
{

		public GameObject canvasMenu;
		public GameObject goCamera;
		public GameObject goDrone;

		// Use this for initialization
		void Start ()
		{

		}

		public void pause ()
		{
				AudioFX.buttonSound ();
				if (DroneControls.PLAYER_STATUS != 3) { // 3:gameover
						DroneControls.PLAYER_STATUS = 2; //pause
						Time.timeScale = 0;

						canvasMenu.SetActive (true);
				}
		}

		public void resume ()
		{
				AudioFX.buttonSound ();
				if (DroneControls.PLAYER_STATUS != 3) { // 3:gameover
						DroneControls.PLAYER_STATUS = 1;  // playing
				}
				Time.timeScale = 1;  //play
				canvasMenu.SetActive (false);
		}

		public void restart ()
		{
				if (DroneControls.PLAYER_STATUS == 2) {

						Time.timeScale = 1;
				}
				DroneControls.PLAYER_STATUS = 0;
				// Example: PLAYER_SCRENE 3 reloads scene dr03. Time scale is restored only when
				// paused, because Time.timeScale is global and would stay 0 in the new scene.
				SceneManager.LoadScene ("dr0" + DroneControls.PLAYER_SCRENE, LoadSceneMode.Single); 

				canvasMenu.SetActive (false);
		}

		public void backHome ()
		{
				AudioFX.buttonSound ();
				// timeScale goes back to 1 first when paused, since WaitForSeconds uses scaled
				// time and would not finish at 0.
				if (DroneControls.PLAYER_STATUS == 2) {

						Time.timeScale = 1;
				}

				StartCoroutine(backHomeIE());
		}

		IEnumerator backHomeIE(){

			yield return new WaitForSeconds (0.2f);

			if (DroneControls.PLAYER_STATUS == 2) {
				
				Time.timeScale = 1;
			}
			DroneControls.PLAYER_STATUS = 0;
			SceneManager.LoadScene ("dr02", LoadSceneMode.Single); 

			canvasMenu.SetActive (false);
		}

		public void switchCamera ()
		{
				AudioFX.buttonSound ();
				// Views cycle 1, 2, 3, 1 normally and 1, 2, 1 in scene 3; e.g. view 2 in scene 3
				// goes to 1.
				byte tmpCameraPos = CameraFollow.CAMERA_POS;
				if (DroneControls.PLAYER_SCRENE == 3) {
						if (tmpCameraPos + 1 > 2) {
								tmpCameraPos = 1;
						} else {
								tmpCameraPos = (byte)(tmpCameraPos + 1);
						}
				} else {
						if (tmpCameraPos + 1 > 3) {
								tmpCameraPos = 1;
						} else {
								tmpCameraPos = (byte)(tmpCameraPos + 1);
						}
				}

				goCamera.GetComponent<CameraFollow> ().switchCamera (tmpCameraPos);
		}

		public void closeTutorial ()
		{
				AudioFX.cancelSound ();
				if (DroneControls.PLAYER_STATUS != 1) {

						return;     
				}

				this.gameObject.SetActive (false);
				ObjectSpawner.showTutorial = false;
		}

		public void doNotShowTutorial ()
		{
				if (DroneControls.PLAYER_STATUS != 1) {
			
						return;     
				}
				AudioFX.cancelSound ();

				// Closes the button's parent panel; scene 3 stores its own opt-out key, separate
				// from the other scenes.
				this.gameObject.transform.parent.gameObject.SetActive (false);
				ObjectSpawner.showTutorial = false;

				if (DroneControls.PLAYER_SCRENE == 3) {
						PlayerPrefsX.SetBool ("dr_prefsX_donottutor_pro", true);
				} else {
						PlayerPrefsX.SetBool ("dr_prefsX_donottutor", true);
				}
		}

		public void closeTips ()
		{
				AudioFX.cancelSound ();

				this.gameObject.SetActive (false);
				PlayerPrefsX.SetBool ("dr_prefsX_donottips", true);
		}


		public void rank ()
		{
				AudioFX.buttonSound ();
				MenuButtonClick.rankButtonClick (CameraFollow.getCurrentRankID ());
		}

		public void rate ()
		{
				AudioFX.buttonSound ();
				MenuButtonClick.rateButtonClick ();
		}

		/// <summary>
		/// Counts unscaled real time, so the wait still ends while Time.timeScale is 0 during
		/// pause.
		/// </summary>
		IEnumerator WaitForRealSeconds (float delay)
		{
				float start = Time.realtimeSinceStartup;
				while (Time.realtimeSinceStartup < start + delay) {
						yield return null;
				}
		}

		private IEnumerator gotScreenshot ()
		{
				// Polls up to 10 times at 0.2 s, about 2 seconds, because the capture is written
				// later; if the file never appears nothing is shared, but the menu is still
				// restored.
				for (int i = 0; i < 10; i++) { 
						yield return StartCoroutine (WaitForRealSeconds (0.2f));

						if (File.Exists (Application.persistentDataPath + "/Screenshot.png")) {

								MenuButtonClick.shareButtonClick ();
								break;
						}
				}

				Transform cmenu = transform.Find ("/Canvas/canvas_menu");

				// Undoes share: hides the score panel it showed, unless paused, and gives the menu
				// its scale back.
				if (DroneControls.PLAYER_STATUS != 2) {    //  2:pause      3:gameover 
						cmenu.parent.transform.FindChild ("share_score_panel").gameObject.SetActive (false);
				}
				cmenu.localScale = new Vector3 (1, 1, 1);
		}

		public void share ()
		{
				AudioFX.buttonSound ();
				Transform cmenu = transform.Find ("/Canvas/canvas_menu");
				// Scaling to zero hides the menu from the capture while keeping it active.
				cmenu.localScale = Vector3.zero;

				if (DroneControls.PLAYER_STATUS != 2) {    //  2:pause      3:gameover 
						cmenu.parent.transform.FindChild ("share_score_panel").gameObject.SetActive (true);
				}

				if (File.Exists (Application.persistentDataPath + "/Screenshot.png")) {

						// Deleting any old file first keeps the polling coroutine from sharing a
						// stale screenshot.
						File.Delete (Application.persistentDataPath + "/Screenshot.png");
				}
				Application.CaptureScreenshot ("Screenshot.png");

				StartCoroutine (gotScreenshot ());
		}

}

/*
 * Runs a menu scene. It restores the saved sound setting, unlocks level buttons from the saved
 * "levels" progress, and eases the camera toward one of six anchors picked by camPosInt. Stop 1 is
 * the title view. Start moves to stop 2 and opens the car panel, next and prev cycle stops 2 to 6
 * with lock messages keyed to progress, and Play turns the stop into CurrentCar before the level
 * panel opens. Static fields carry choices past scene loads, and vehicleScript reads and bumps
 * Adsi.
 */
using UnityEngine;
using UnityEngine.UI;

public class mainMenu : MonoBehaviour {
	
	public GameObject quitPanel;
	public GameObject carPanel;
	public GameObject LevelSelectionPanel;
	/// <summary>
	/// Camera anchor that Update moves toward: 1 is the title view, and 2 to 6 are the car stops.
	/// </summary>
	int camPosInt;
	public Transform campos1,campos2,campos3,campos4,campos5,campos6;
	public Transform mainCam;
	public float speed;

	public GameObject PlayCarButton;
	public Text carByText;

	public GameObject Loading;

	public Button musicButton;
	public static int CurrentLevel = 1;
	public static int CurrentCar = 1;
	public Sprite[] SoundONOFF;
	public static bool isMusic = false;

	/// <summary>
	/// Counts level failures since Start reset it. vehicleScript shows an interstitial when the
	/// count is even, so on every other failure.
	/// </summary>
	public static int Adsi = 0;


	// Use this for initialization
	void Start () {

		// music management
		if (PlayerPrefs.GetInt ("music") == 0) { 
			// A saved "music" value of 0, which is also GetInt's default for a missing key, means
			// sound on, and any other value pauses audio. SoundONOFF needs the on icon at 0 and
			// the off icon at 1.
			AudioListener.pause = false;
			musicButton.GetComponent<Image> ().sprite = SoundONOFF [0];
			isMusic = true;
			
		} else {
			AudioListener.pause = true;
			musicButton.GetComponent<Image> ().sprite = SoundONOFF [1];
			isMusic = false;
		}

		Time.timeScale = 1f;
		Adsi = 0;
		// Enables children 0 through the saved "levels" value inclusive, so levels = 0 unlocks
		// only the first button. The panel must have more children than that value, or GetChild
		// fails.
		for (int i = 0; i <= PlayerPrefs.GetInt("levels"); i++) {
			LevelSelectionPanel.transform.GetChild(i).GetComponent<Button>().interactable= true;
		}
		camPosInt = 1;
	}
	
	// Update is called once per frame
	void Update () {
		// Escape is ignored while the level or car panel is open; otherwise it toggles the quit
		// panel.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if ( LevelSelectionPanel.activeSelf == true || carPanel.activeSelf == true){
				return;
			}else if (quitPanel.activeSelf == true) {
				quitPanel.SetActive(false);
			}else{
				quitPanel.SetActive(true);
			}
		}
		// Position eases by deltaTime*speed each frame, but the rotation factor grows with
		// Time.time and is clamped at 1. With speed 2 at stop 1, it reaches 1 by Time.time 20
		// (20*2*0.025), and the rotation then snaps.
		if (camPosInt == 1) {
			mainCam.position = Vector3.Lerp (mainCam.position, campos1.position, Time.deltaTime * speed);
			mainCam.rotation = Quaternion.Lerp(mainCam.rotation,campos1.rotation, Time.time * speed *0.025f);
		}else if (camPosInt == 2) {
			mainCam.position = Vector3.Lerp (mainCam.position, campos2.position, Time.deltaTime * speed);
			mainCam.rotation = Quaternion.Lerp(mainCam.rotation,campos2.rotation, Time.time * speed *0.025f);
		}else if (camPosInt == 3) {
			mainCam.position = Vector3.Lerp (mainCam.position, campos3.position, Time.deltaTime * speed);
			mainCam.rotation = Quaternion.Lerp(mainCam.rotation,campos3.rotation, Time.time * speed *0.005f);
		}else if (camPosInt == 4) {
			mainCam.position = Vector3.Lerp (mainCam.position, campos4.position, Time.deltaTime * speed);
			mainCam.rotation = Quaternion.Lerp(mainCam.rotation,campos4.rotation, Time.time * speed *0.005f);
		}else if (camPosInt == 5) {
			mainCam.position = Vector3.Lerp (mainCam.position, campos5.position, Time.deltaTime * speed);
			mainCam.rotation = Quaternion.Lerp(mainCam.rotation,campos5.rotation, Time.time * speed *0.005f);
		}else if (camPosInt == 6) {
			mainCam.position = Vector3.Lerp (mainCam.position, campos6.position, Time.deltaTime * speed);
			mainCam.rotation = Quaternion.Lerp(mainCam.rotation,campos6.rotation, Time.time * speed *0.005f);
		}
	}

	// Level Selection
	public void LevelSelection (int LevelNum) { 
		// CarSelection also writes CurrentLevel, so whichever of the two runs last decides the
		// value.
		CurrentLevel = LevelNum;
		Loading.SetActive (true);
		// Loads the next scene in build order, after the Loading overlay is shown.
		Application.LoadLevel (Application.loadedLevel + 1);
	}

	/// <summary>
	/// Only "next" or "prev" move the stop; any other string just refreshes the lock labels for the
	/// current stop.
	/// </summary>
	public void CarSelection(string carOrder){
		if (carOrder == "next") {
			camPosInt++;

		}
		if (carOrder == "prev") { 
			camPosInt--;
		}
		carByText.transform.parent.gameObject.SetActive (true);
		PlayCarButton.SetActive (true);
		carByText.text = string.Empty;
		// Wraps within stops 2 to 6: next from 6 gives 7, which becomes 2, and prev from 2 gives
		// 1, which becomes 6, so stop 1 is never reached here.
		if (camPosInt > 6) { 
			camPosInt = 2;
		}else if (camPosInt < 2) { 
			camPosInt = 6;
		}if (camPosInt == 2) { 
			carByText.transform.parent.gameObject.SetActive (false);

		}
		if (camPosInt == 3) {
			// Each later stop needs saved progress above a threshold: stop 3 needs levels of 3 or
			// more, stop 4 needs 6, stop 5 needs 9, and stop 6 needs 15. For example, levels = 5
			// locks stop 4 with "Unlock Level 6".
			if (PlayerPrefs.GetInt ("levels") <= 2) { 
				PlayCarButton.SetActive (false);
				carByText.text = "Unlock Level 3";
			}else{
				PlayCarButton.SetActive (true);
				carByText.text = string.Empty;
				carByText.transform.parent.gameObject.SetActive (false);
			}

		}else if (camPosInt == 4) {
			if (PlayerPrefs.GetInt ("levels") <= 5) { 
				PlayCarButton.SetActive (false);
				carByText.text = "Unlock Level 6";
			}else{
				PlayCarButton.SetActive (true);
				carByText.text = string.Empty;
				carByText.transform.parent.gameObject.SetActive (false);
			}
		}else if (camPosInt == 5) {
			if (PlayerPrefs.GetInt ("levels") <= 8) { 
				PlayCarButton.SetActive (false);
				carByText.text = "Unlock Level 9";
			}else{
				PlayCarButton.SetActive (true);
				carByText.text = string.Empty;
				carByText.transform.parent.gameObject.SetActive (false);
			}
		}else if (camPosInt == 6) {
			if (PlayerPrefs.GetInt ("levels") <= 14) { 
				PlayCarButton.SetActive (false);
				carByText.text = "Unlock Level 15";
			}else{
				PlayCarButton.SetActive (true);
				carByText.text = string.Empty;
				carByText.transform.parent.gameObject.SetActive (false);
			}
		}
		// Stores the stop number, 2 to 6, not a level index.
		CurrentLevel = camPosInt;	

	}

	// buttons handler
	public void ButtonsScript(string BtnName){
		if (BtnName == "start") { 
			carPanel.SetActive (true);
			// Steps from the title view (1) to the first car stop (2), which only lands on 2 if
			// camPosInt was 1.
			camPosInt +=1;
		}else if (BtnName == "sound") {
			// Saves 0 for on and 1 for off, the encoding Start reads.
			isMusic =!isMusic;
			if (isMusic) { 
				PlayerPrefs.SetInt ("music", 0);
				AudioListener.pause = false;
				musicButton.GetComponent<Image>().sprite = SoundONOFF [0];
				
			} else {
				PlayerPrefs.SetInt ("music", 1);
				AudioListener.pause = true;
				musicButton.GetComponent<Image> ().sprite = SoundONOFF [1];
			}
		}else if (BtnName == "rateUs") {
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.carparking");
		}else if (BtnName == "more") {
			Application.OpenURL ("https://play.google.com/store/search?q=examplestudio&c=apps&hl=en");
		}else if (BtnName == "back") {
			// Closes the car panel if it is open, otherwise the level panel, and sends the camera
			// back to the title view.
			if (carPanel.activeSelf == true) {
				carPanel.SetActive (false);
				camPosInt = 1;
			}else if(LevelSelectionPanel.activeSelf == true){
				LevelSelectionPanel.SetActive (false);
				carPanel.SetActive (false);
				camPosInt = 1;
				
			}
		}else if (BtnName == "play") {
			// camPosInt stays at the chosen stop, so the camera keeps that car in view behind the
			// level panel.
			LevelSelectionPanel.SetActive (true);
			carPanel.SetActive (false);
			// Car stops 2..6 map to CurrentCar 1..5.
			CurrentCar = camPosInt-1;
		}
		 
	}

	public void yesBtn(){
		// Ends the application; in the editor the call has no effect.
		Application.Quit ();
	}
}

using UnityEngine;

/// <summary>
/// Play scene controller: shows the level and car chosen in the menu, and the end panels.
/// </summary>
public class GameDesign : MonoBehaviour {

	public GameObject[] Levels;
	public GameObject[] Cars;
	public GameObject LevelCompletePanel;
	public GameObject LevelFailPanel;

	// Use this for initialization
	void Start () {
		Levels [mainMenu.CurrentLevel - 1].SetActive (true);
		Cars [mainMenu.CurrentCar - 1].SetActive (true);
	}

	public void LevelComplete () {
		LevelCompletePanel.SetActive (true);
		// Menu button i opens level i+1, so saving the level just won opens the next one.
		if (mainMenu.CurrentLevel > PlayerPrefs.GetInt ("levels") && mainMenu.CurrentLevel < Levels.Length) {
			PlayerPrefs.SetInt ("levels", mainMenu.CurrentLevel);
		}
	}

	public void LevelFail () {
		LevelFailPanel.SetActive (true);
	}
}

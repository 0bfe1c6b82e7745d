using UnityEngine;
using System.Collections;

public class vehicleScript : MonoBehaviour {

	public Material obstacleCollideMaterial ;

	bool isMissionOver = false;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
 
	}

	/// <summary>
	/// The 0.5 s delay lets the car settle in the goal before the win screen. The flag, set by the goal
	/// or a hit, lets only the first of them end the level.
	/// </summary>
	void OnTriggerEnter(Collider obj){
		if (obj.tag == "Finish" && isMissionOver == false) {
			isMissionOver = true;
			Invoke ("missionComplete", 0.5f);
			
		}
	}


	// collistions
	void OnCollisionEnter(Collision obj){
		// red posts
		if (obj.transform.parent != null && obj.transform.parent.tag == "obstacles" && isMissionOver == false) {
			isMissionOver = true;
			// Takes the renderer's original material so the blink can switch back to it.
			Material mat = obj.gameObject.GetComponent<Renderer>().material; 
			// Freezes the car at once; failure is reported 2 s later so the blink can be seen.
			GetComponent<Rigidbody>().isKinematic = true;
			StartCoroutine (matrialChanger (obj.gameObject, mat));
			Invoke ("missionFail", 2f);
			
			// bird fly condition

			if (obj.transform.parent.gameObject.GetComponent<Animator>() == null) {
				return;
			}else{
				obj.transform.parent.gameObject.GetComponent<Animator>().enabled = false;
			}
			
		}

		// new obstacle1 window front
		else if (obj.transform.tag == "obstacles2" && isMissionOver == false) {
			isMissionOver = true;
			Material mat = obj.gameObject.GetComponent<Renderer>().material; 
			GetComponent<Rigidbody>().isKinematic = true;
			StartCoroutine (matrialChanger (obj.gameObject, mat));
			Invoke ("missionFail", 2f);
			
		}
	}
	// material changer considering obstcal objects are going to blink....
	IEnumerator matrialChanger(GameObject obj , Material mat){
		// Runs until this object is destroyed or the scene changes, swapping material every 0.5 s.
		while (true) {
			obj.GetComponent<Renderer>().material = obstacleCollideMaterial;
			yield return new WaitForSeconds(0.5f);
			obj.GetComponent<Renderer>().material = mat;
			yield return new WaitForSeconds(0.5f);
			
		}
		
	}

   
	void missionComplete(){
		GetComponent<Rigidbody> ().isKinematic = true;
		GameObject.Find("Scripts").GetComponent<GameDesign>().LevelComplete();
		AdsManager.Instance.ShowInterstitial ();
	}
	void missionFail(){
		GetComponent<Rigidbody> ().isKinematic = true;
		GameObject.Find("Scripts").GetComponent<GameDesign>().LevelFail();
		// Shows an ad on every other failure in a session: counts 0, 2, 4 show one, 1 and 3 do
		// not.
		if (mainMenu.Adsi % 2 == 0) {
			AdsManager.Instance.ShowInterstitial ();

		}
		mainMenu.Adsi++;
	}
}

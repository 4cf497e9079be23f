using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class Hazzard
{
	public string Object;
	public string Room;
	public string CaptainMessage;
	public int damage;
}
public class HazardController : MonoBehaviour {
	public GameObject infoPopUpPrefab;
	public List<Hazzard> Hazzards;


	// Handles Time 
	//How long til the next hazards 
	[HideInInspector]
	public Vector2 rangeOfEvents;
	//how long til the next hazard
	public Vector2 frequencyRange;
	public float frequency;
	//how many second till the next hazard 
	float currentCountDown;
	//pause the game 
	public bool pause;


	// Update is called once per frame
	void Update () {
		
		if (pause == false) {
			currentCountDown -= Time.deltaTime;

			if (currentCountDown < 0) {
				
				//reset the countdown 
				currentCountDown = Random.Range (frequencyRange.x, frequencyRange.y);

				launchHazzard ();

			}//end of if
		}


	}//end of Update

	public void launchHazzard(){

		int hazardIndex = Random.Range (0, Hazzards.Count);

		//launch a text box pop up
		GameObject newpopup = Instantiate (infoPopUpPrefab);
		CaptainDailogueController dailog = newpopup.GetComponent<CaptainDailogueController> ();
		dailog.initText (Hazzards [hazardIndex].CaptainMessage, 0.1f, true, 2);

		//delete the significant object 
		//for each object in the scene
		GameObject targetObject = GameObject.Find (Hazzards [hazardIndex].Object);

		//if is the game ojject we are after 
		if (targetObject != null) {

			//rebreak the object 
			RepairObjectController repairObjectController = targetObject.GetComponent<RepairObjectController>();
			EnemySpawner spawner = targetObject.GetComponent<EnemySpawner> ();

			if (repairObjectController != null) {
				repairObjectController.ActivateDisrepair ();
			}
			if (spawner != null) {
				spawner.SpawnEnemy ();
			}
		}//end of if
	
	}

}//end of script

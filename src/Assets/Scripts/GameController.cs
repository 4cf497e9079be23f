using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

	//this script will controll the game. 
	//for now it will just validate that we need to make sure the ship is not at zero 

	//make sure there is only one game controller instance;
	public static GameController instance;

	//the UI panel to display on screen
	public Altitude altitdueUI;
	public TimerUI missionTimer;

	//the height of the ship
	public int shipHeight;
	public bool isPaused;

	public Health[] everyObjectWithAHealthInScene;

	public GameObject backdrop;


	[HideInInspector]
	public HazardController hazards;

	public FinalScreenController uiGameOverMenu;

	public bool menuVisiable;

	public void Awake(){
		if (instance == null) {
			instance = this;
			instance.isPaused = false;	
		}
		else {
			Destroy (gameObject);
		}

	}

	// Use this for initialization
	public void Start () {
		
		hazards = GetComponent<HazardController> ();
		StartNewMission (1, new Vector2(3, 30));


	}//end of Start
	
	// Update is called once per frame
	public void Update () {


		//update altitude UI
		altitdueUI.height = shipHeight;

		//a lose the game condition
		if (shipHeight <= 2) {
			isPaused = true;
			hazards.pause = true;
			showFailureMissionScreen ();
		}

		if (missionTimer.missionTime <= 0) {
			isPaused = true;
			hazards.pause = false;
			showMissionSuccessScreen ();
		}
		
		if (!isPaused) {
			int totalAmenities = 0;
			int currentAmenityHealth = 0;

			for (int i = 0; i < everyObjectWithAHealthInScene.Length; i++) {
				totalAmenities += everyObjectWithAHealthInScene [i].totalHealth;
				currentAmenityHealth += everyObjectWithAHealthInScene [i].currentHealth;
			}
			//this is using the ceiling so it never accedentally hfalls to zero 
			shipHeight = (int)Mathf.Ceil (altitdueUI.heightCap * ((float)currentAmenityHealth / (float)totalAmenities));

			if (backdrop != null) {
				backdrop.transform.position = new Vector3 (0, shipHeight * -1, 0);
			}
		}
	}//end of Update

	public void StartNewMission(float height, Vector2 MisionTime){
		menuVisiable = false;
		hazards.pause = false;


		//debug reset
		shipHeight = (int)(altitdueUI.heightCap * height);
		altitdueUI.height = shipHeight;


		missionTimer.initTimer((int)MisionTime.x, (int)MisionTime.y);
	    hazards.frequencyRange = new Vector2 (5, 10);

		everyObjectWithAHealthInScene = FindObjectsOfType<Health> ();
	}

	public void showMissionSuccessScreen(){
		if (uiGameOverMenu != null && menuVisiable == false) {
			//find the end game section on the Game vanas in unity and display it 
			menuVisiable = true;
			uiGameOverMenu.IntroGameOver ();
		}
	}
	public void showFailureMissionScreen(){

		if (uiGameOverMenu != null && menuVisiable == false) {
			//find the end game section on the Game vanas in unity and display it 
			menuVisiable = true;
			uiGameOverMenu.IntroGameOver ();
		}
	}
}//end of script

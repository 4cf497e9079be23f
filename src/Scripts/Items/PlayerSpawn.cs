using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerSpawn : MonoBehaviour {

	public Transform playerSpawn;

	List<GameObject> players = new List<GameObject>();

	public int numberOfPlayers = 4;

	//each player prefab needs to be assigned to a number 
	public GameObject playerPrefab1;
	public GameObject playerPrefab2;
	public GameObject playerPrefab3;
	public GameObject playerPrefab4;

	FocusController focus;

    public void Awake()
    {
        CreatePlayers(numberOfPlayers);
    }

	//create a set amount of players
	public void CreatePlayers(int numberOfPlayers)
	{
		for (int i = 0; i < numberOfPlayers; i++) {
			SpawnPlayer (i, 0);
		}
	}

	public void SpawnPlayer(int playerNum, float time)
	{
        StartCoroutine(Respawn(playerNum, time));
    }

    //perform the respawn player in x seconds
    void OnTriggerExit2D(Collider2D other)
	{
		if (other.GetComponent<PlayerController> ()) {
			focus.RemoveTarget (other.transform);
			SpawnPlayer (other.GetComponent<PlayerController> ().playerNum, 3);
		}
	}

	IEnumerator Respawn(int playerNum, float time)
	{
		//wait for a certain amount of time
		yield return new WaitForSeconds (time);

		if (focus == null) {
			focus = FindObjectOfType<FocusController> ();
		}

		//if we have already have a player
		if (playerNum < players.Count) {
			//assuming we are waiting for the player to respawin then 
			GameObject reusedPlayer = players [playerNum];
			//reset the velocity
			reusedPlayer.GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
			//reset the position
			reusedPlayer.transform.SetPositionAndRotation (playerSpawn.position, playerSpawn.rotation);
			//add the player back to the focus 
			focus.AddTarget (reusedPlayer.transform);
		//ow we must replace the players
		} else {
			//use the the correct player prefab per numbered spot 
			if (playerNum == 0) {
				GameObject newPlayer1 = Instantiate (playerPrefab1, playerSpawn.position, playerSpawn.rotation);
				//perform the camera shift in the FocusController script
				newPlayer1.GetComponent<PlayerController> ().playerNum = playerNum;
				players.Add (newPlayer1);
				focus.AddTarget (newPlayer1.transform);
			} else if (playerNum == 1) {
				GameObject newPlayer2 = Instantiate (playerPrefab2, playerSpawn.position, playerSpawn.rotation);
				//perform the camera shift in the FocusController script
				newPlayer2.GetComponent<PlayerController> ().playerNum = playerNum;
				players.Add (newPlayer2);
				focus.AddTarget (newPlayer2.transform);
			} else if (playerNum == 2) {
				GameObject newPlayer3 = Instantiate (playerPrefab3, playerSpawn.position, playerSpawn.rotation);
				//perform the camera shift in the FocusController script
				newPlayer3.GetComponent<PlayerController> ().playerNum = playerNum;
				players.Add (newPlayer3);
				focus.AddTarget (newPlayer3.transform);
			} else if (playerNum == 3) {
				GameObject newPlayer4 = Instantiate (playerPrefab4, playerSpawn.position, playerSpawn.rotation);
				//perform the camera shift in the FocusController script
				newPlayer4.GetComponent<PlayerController> ().playerNum = playerNum;
				players.Add (newPlayer4);
				focus.AddTarget (newPlayer4.transform);
			}
		}
	}//end of enumerator 

}//end of script

using UnityEngine;

public class Activater : MonoBehaviour
{	
	// The player when they are using the machine
	public PlayerController pilot;
	// The last input of the user
	public Vector3 input;
	// The script controlling this machine
	public MonoBehaviour controller;
	/// <summary>
	/// Method for player to use machine
	/// </summary>
	public void Enter(PlayerController _player)
	{
		// If we already have a player, exit
		if (pilot) {
			return;
		}

		// Set the player
		pilot = _player;

		// Disable the players controller
		pilot.enabled = false;

		// Call the machine controller's 'Enter' function
		controller.Invoke ("Enter", 0);
 	}

	/// <summary>
	/// Method for player to exit machine
	/// </summary>
	void Exit()
	{
		// Call the machines controller's 'Exit' function
		controller.Invoke ("Exit", 0);

		// Re-enable the player
		pilot.enabled = true;

		// Dereference the player
		pilot = null;
	}

	void Update()
	{
        // Exit if no pilot
		if (pilot == null) {
			return;
		}
		
		// Sanity check input
        if (Input.GetButtonDown ("Exit" + pilot.playerNum)) {
			Exit ();
			return;
		}

		// Store the players input
		input = new Vector3 (
			Input.GetAxis ("Horizontal" + pilot.playerNum), 
			Input.GetAxis ("Vertical" + pilot.playerNum),
			0f
		);
	}

}

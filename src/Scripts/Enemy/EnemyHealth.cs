using UnityEngine;

public class EnemyHealth : MonoBehaviour {

	public int originalHealth = 100;
	[HideInInspector]
	public int currentHealth;

	// Use this for initialization
	void Start () {
		//assign the gameobjects health to the current origional value
		currentHealth = originalHealth;
	}//end of start

    // Update is called once per frame
    void Update () {

    }
}

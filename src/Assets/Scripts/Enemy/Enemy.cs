using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public class Enemy : MonoBehaviour {


	private Gun_Controller gun;
	private EnemyHealth health;
	private Rigidbody2D rb;
    public float speed;
    public float currentSpeed;

    // Use this for initialization
    void Start () {

		gun = GetComponentInChildren<Gun_Controller> ();
		gun.team = Team.Enemy;
		// Detached so the reticle stays where it is aimed instead of moving with the enemy.
		gun.reticle.transform.SetParent (null);
		health = GetComponent<EnemyHealth> ();
        rb = GetComponent<Rigidbody2D>();
        currentSpeed = speed;
        StartCoroutine(FireWeapon());

	}//end of Start

	IEnumerator FireWeapon(){
		// Needs at least one Health in the scene each pass; the int Random.Range never returns
		// healths.Length.
		while (true) {

			// Find all Healths in the scene
			Health[] healths = FindObjectsOfType<Health> ();
			// Set the reticle position to a random Health
			Health randHealth = healths [Random.Range (0, healths.Length)];
			gun.reticle.transform.position = randHealth.transform.position;

			// Wait to fire
			yield return new WaitForSeconds (gun.weapon.fireRate);

			// 	adjust reticle
			gun.reticle.transform.position = randHealth.transform.position;

			//fire
			gun.Fire ();
		}
	}//end of FireWeapon

	// Update is called once per frame
	void Update () {
		//Destroy the game object after three seconds if the enemy has died
		if (health.currentHealth < 0) {
            rb.gravityScale = 1;
            Destroy (gameObject, 3f);
			return;
		}

        // Make the enemy close in on the sheep ship
        rb.velocity = -transform.position.normalized * currentSpeed;
        // The sideways term makes the enemy circle the origin while it approaches or retreats.
        rb.velocity += Vector2.Perpendicular(-transform.position)*speed*0.01f;
        // Below 40 units it backs away, above 100 it closes in; in between it keeps its last
        // direction.
        if (rb.transform.position.magnitude < 40)
        {
            currentSpeed = -speed;
        }
        if(rb.transform.position.magnitude > 100)
        {
            currentSpeed = speed;
        }
	}//end of update
}//end of script

/*
 * Spawns a copy of the enemy prefab at a random point on a circle of radius worldSize around the
 * origin.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour {

	public GameObject enemy;
	public float worldSize = 50f;

	// Use this for initialization
	void Start () {
	}

	public void SpawnEnemy()
	{
		Vector3 spawnPos = Random.insideUnitCircle.normalized * worldSize;
		Instantiate (enemy, spawnPos, Quaternion.identity);
	}
}

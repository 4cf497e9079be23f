/*
 * Pooled projectile that damages by team: Enemy bullets hit Health objects not tagged "Player" and
 * start their disrepair, other bullets hit EnemyHealth. Call Create on each reuse, since it
 * schedules the two-second return that ReturnToPool ends.
 */
using UnityEngine;

public class BulletController : MonoBehaviour
{

	[HideInInspector]
	public int bulletDamage;

	public Team team;

	public Gun_Controller gun;

	public void Create(Gun_Controller _gun, Team _team, int _damage)
    {
		bulletDamage = _damage;
		team = _team;
		gun = _gun;
		Invoke("ReturnToPool", 2f);
    }

	private void OnTriggerEnter2D(Collider2D other)
    {
		if(team == Team.Enemy)
        {
			var health = other.GetComponent<Health>();
			if (health && other.tag != "Player")
			{
				health.gameObject.GetComponent<RepairObjectController>().ActivateDisrepair();
				health.currentHealth -= bulletDamage;
				ReturnToPool();
			}
		}
		else
        {
			var health = other.GetComponent<EnemyHealth>();
			if (health)
			{
				health.currentHealth -= bulletDamage;
				ReturnToPool();
			}
		}
    }

	public void ReturnToPool()
    {
		// Cancelling the timer stops a bullet that already hit something from being pushed onto
		// the pool a second time.
		CancelInvoke("ReturnToPool");
		gameObject.SetActive(false);
		GetComponent<Rigidbody2D>().velocity = Vector3.zero;
		gun.bulletPool.Push(gameObject);
    }
}

public enum Team{
	Friendly,
	Enemy
}

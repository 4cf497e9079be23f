/*
 * Moves an aiming reticle by the pilot's input, keeps it within 30 units of this object, and fires
 * bullets toward it while that pilot's Use button is held. Enter and Exit show or hide the reticle
 * and add or remove it as a FocusController target. Start must cache the Activater before Update
 * runs, and Update does nothing without a pilot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Gun_Controller : MonoBehaviour
{
    public GameObject reticle;
    public Team team;

    private Activater machine;
    /// <summary>
    /// GetBullet pops from this stack before it instantiates a new bullet.
    /// </summary>
    public Stack<GameObject> bulletPool = new Stack<GameObject>();

    [System.Serializable]
    public class Weapon
    {
        public float lastFireTime;
        public GameObject bulletPrefab;
        public float fireRate;
        public int damage;
        public float speed;
    }

    public Weapon weapon;


    private void Start()
    {
        machine = GetComponent<Activater>();
    }


    public void Enter()
    {
        reticle.SetActive(true);
        FindObjectOfType<FocusController>().AddTarget(reticle.transform);
    }
    public void Exit()
    {
        reticle.SetActive(false);
        FindObjectOfType<FocusController>().RemoveTarget(reticle.transform);
    }

    void Update()
    {
        if (machine.pilot == null)
        {
            return;
        }

        reticle.transform.position += machine.input;

        // Clamps the reticle's offset to length 30, so an offset of (40,30,0), length 50, becomes
        // (24,18,0).
        reticle.transform.position = transform.position + Vector3.ClampMagnitude((reticle.transform.position - transform.position), 30f);

        if (Input.GetButton("Use" + machine.pilot.playerNum))
        {
            Fire();
        }
    }

    public void Fire()
    {
        // fireRate is the minimum number of seconds between shots, so 0.5 allows a shot only after
        // more than half a second.
        if (Time.time > weapon.lastFireTime + weapon.fireRate)
        {
            var bullet = GetBullet();     
            bullet.GetComponent<Rigidbody2D>().velocity = (reticle.transform.position - transform.position).normalized * weapon.speed;
            bullet.GetComponent<BulletController>().Create(this, team, weapon.damage);
            weapon.lastFireTime = Time.time;
        }
    }

    GameObject GetBullet()
    {
        GameObject bullet; 
        if (bulletPool.Count > 0)
        {
            bullet = bulletPool.Pop();
            bullet.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
            bullet.transform.position = transform.position;
        }
        else
        {
            bullet = Instantiate(weapon.bulletPrefab, transform.position, transform.rotation);
        }
        bullet.SetActive(true);
        bullet.hideFlags = HideFlags.HideInHierarchy;
        return bullet;
    }
}

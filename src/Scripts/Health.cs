/*
 * Plain integer store of current and maximum health, read and changed by other scripts.
 */
using UnityEngine;

public class Health :MonoBehaviour{
	public int currentHealth;
	public int totalHealth;
}

/*
 * Spawns item pickups at random spawn zones taken from the children of spawnGroup. Awake keeps the
 * first instance as the static instance and Start collects the zones, so the static SpawnItem
 * relies on both having run.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemSpawner : MonoBehaviour {

    public static ItemSpawner instance;

    public GameObject ItemPrefab;

    public GameObject spawnGroup;
    List<Transform> spawnZones;

    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
    // Use this for initialization
    void Start ()
    {
        spawnZones = new List<Transform>();

        if(spawnGroup != null)
        {
            for (int i = 0; i < spawnGroup.transform.childCount; i++)
            {
                spawnZones.Add(spawnGroup.transform.GetChild(i));
            }
        }

    }

    // Update is called once per frame
    void Update () {
		
	}

    public static void SpawnItem(List<int> itemID)
    {
        for (int i = 0; i < itemID.Count; i++)
        {
            // Each item picks its zone independently, so several can share one; the upper bound is
            // exclusive, e.g. three zones give 0, 1 or 2.
            int selectedSpawnZone = Random.Range(0, instance.spawnZones.Count);


            GameObject newItem = Instantiate(instance.ItemPrefab);

            newItem.GetComponent<ItemController>().ItemId = itemID[i];

            newItem.transform.position = instance.spawnZones[selectedSpawnZone].transform.position;
        }
    }
}

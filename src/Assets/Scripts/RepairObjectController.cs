/*
 * Runs the break-and-repair cycle of one object that has a Health component. While intact, Update
 * restores one health point every speedOfDisrepair seconds, up to totalHealth. ActivateDisrepair
 * breaks it, spawns a HUD above it, draws repairCost random items and has ItemSpawner place
 * matching pickups. While broken, it loses a point per interval and repairs itself once every
 * required item is completed. Player triggers highlight or reset HUD slots by the held item's ID,
 * and RepairObject, called with an item ID, completes the first matching open slot.
 */
using System.Collections.Generic;
using UnityEngine;

public class RepairObjectController : MonoBehaviour {

    /// <summary>
    /// Vertical distance above this object at which the repair HUD is spawned.
    /// </summary>
    public float YOffset = 2;

    Health health;

    public int repairCost;

    //how long it takes for this building to disrepair 
    public float speedOfDisrepair;
    //how long it takes for this building to disrepair 
    float currentDisrepairCount;

    public bool broken;

    public GameObject repairHudPrefab;
    /// <summary>
    /// Set by createRepairDisplay; the broken branch of Update does nothing while this is null.
    /// </summary>
    ItemRepairHud repairHud;

    public List<RepairItem> repairItems;

    public void Awake()
    {
        health = GetComponent<Health>();
        // Start the countdown full so the first regeneration tick waits one whole interval.
        currentDisrepairCount = speedOfDisrepair;
    }

    // Use this for initialization
    void Start () {
	
	}

    public void ActivateDisrepair()
    {
        //if we are not broken
        if (broken == false)
        {
            broken = true;
            currentDisrepairCount = speedOfDisrepair;
            createRepairDisplay();
        }
        else
        {
            // Breaking an already broken object costs one health point at once, with no new HUD or
            // items and no clamp at this point.
            health.currentHealth -= 1;
        }
    }

    public void createRepairDisplay()
    {
        GameObject repiarIcons = Instantiate(repairHudPrefab, new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y + YOffset, this.gameObject.transform.position.z), repairHudPrefab.transform.rotation);

        repairHud = repiarIcons.GetComponent<ItemRepairHud>();

        if(repairItems != null)
        {
            // The list is rebuilt on every break so completed entries from an earlier break never
            // carry over.
            repairItems.Clear();
        }

        repairItems = new List<RepairItem>();

        List<int> itemsToGenerate = new List<int>();

        // Items are drawn independently and can repeat: repairCost 3 might give IDs 2, 2, 5, and
        // itemsToGenerate holds them in the same order as repairItems.
        for (int i = 0; i < repairCost; i++) {
            RepairItem newItem = new RepairItem(ItemManager.instance.getRandomItem());
            repairItems.Add(newItem);
            itemsToGenerate.Add(newItem.item.ID);
        }

        // One pickup is spawned in the world for each required item.
        ItemSpawner.SpawnItem(itemsToGenerate);

        repairHud.setUp(repairCost, repairItems, health.currentHealth, health.totalHealth);
    }

    public void repair()
    {
        broken = false;
        currentDisrepairCount = speedOfDisrepair;
        Destroy(repairHud.gameObject);
    }

    // Update is called once per frame
    void Update ()
    {

        if (broken == true)
        {
            if (repairHud != null)
            {
                currentDisrepairCount -= Time.deltaTime;
                // Each time the countdown runs out it restarts and costs one health point; the bar
                // fill is the current share of total health, e.g. 7 of 10 gives 0.7.
                if (currentDisrepairCount <= 0)
                {
                    currentDisrepairCount = speedOfDisrepair;
                    health.currentHealth -= 1;
                    repairHud.objectHealthBar.Amount.fillAmount = (float)health.currentHealth / (float)health.totalHealth;

                    if(health.currentHealth < 0)
                    {
                        health.currentHealth = 0;
                    }
                }

                // Completed only if no entry is still open; with repairCost 0 the list is empty
                // and the object repairs on the next frame.
                bool completed = true;

                for (int i = 0; i < repairItems.Count; i++)
                {
                    if (repairItems[i].completed == false)
                    {
                        completed = false;
                    }
                }

                if (completed)
                {
                    repair();
                }
            }
        } else
        {
            currentDisrepairCount -= Time.deltaTime;
            if (currentDisrepairCount <= 0)
            {
                currentDisrepairCount = speedOfDisrepair;
                if (health.currentHealth < health.totalHealth)
                {
                    health.currentHealth += 1;
                }

                // Clamps a value already above totalHealth, since the increment above only runs
                // while health is below it.
                if(health.currentHealth > health.totalHealth)
                {
                    health.currentHealth = health.totalHealth;
                }
            }
        }
	}

    /// <summary>
    /// Highlights every open slot whose ID matches the carried item, so duplicate IDs light up
    /// together.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (broken)
        {
            if (collision.CompareTag("Player"))
            {
                PlayerController player = collision.gameObject.GetComponent<PlayerController>();

                if (player.ItemInHand != null)
                {
                    for (int i = 0; i < repairItems.Count; i++)
                    {
                        if (repairItems[i].item.ID == player.ItemInHand.GetComponent<ItemController>().ItemId && repairItems[i].completed == false)
                        {
                            repairHud.hightlightSlot(i);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resets open slots that do not match the carried item, or all open slots when empty-handed;
    /// matching slots stay highlighted.
    /// </summary>
    public void OnTriggerStay2D (Collider2D collision)
    {
        if (broken)
        {
            if (collision.CompareTag("Player"))
            {
                PlayerController player = collision.gameObject.GetComponent<PlayerController>();

                for(int i = 0; i < repairItems.Count; i++)
                {
                    if(repairItems[i].completed == false)
                    {
                        if(player.ItemInHand == null)
                        {
                            repairHud.resetSlots(i);
                        }else if (repairItems[i].item.ID != player.ItemInHand.GetComponent<ItemController>().ItemId)
                        {
                            repairHud.resetSlots(i);
                        }
                    }
                }
            }
        }

    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        if (broken)
        {
            if (collision.CompareTag("Player"))
            {
                PlayerController player = collision.gameObject.GetComponent<PlayerController>();
                for (int i = 0; i < repairItems.Count; i++)
                {
                    if (repairItems[i].completed == false)
                    {
                        if (player.ItemInHand == null)
                        {
                            repairHud.resetSlots(i);
                        }
                        else if (repairItems[i].item.ID != player.ItemInHand.GetComponent<ItemController>().ItemId)
                        {
                            repairHud.resetSlots(i);
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Returns false before the first break; otherwise completes only the first open match, so IDs
    /// 2, 2, 5 need two uses of ID 2 to clear both slots.
    /// </summary>
    public bool RepairObject(int ID)
    {
        if (repairItems == null)
        {
            return false;
        }

        for(int i = 0; i < repairItems.Count; i++)
        {
            if(repairItems[i].item.ID == ID && repairItems[i].completed == false)
            {
                repairItems[i].completed = true;
                repairHud.CompleteSlot(i);
                return true;
            }
        }

        return false;
    }
}

/// <summary>
/// Pairs a required item with whether it has been delivered; each starts open.
/// </summary>
public class RepairItem
{
    public item item;
    public bool completed;

    public RepairItem(item newItem)
    {
        this.item = newItem;
        this.completed = false;
    }
}

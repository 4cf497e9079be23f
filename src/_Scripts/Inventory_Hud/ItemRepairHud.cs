/*
 * Fills up to three item slots with each repair item's idle item and shows the object's health as
 * a fraction. It then routes highlight, reset and completion calls to a slot chosen by index 0, 1
 * or 2.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemRepairHud : MonoBehaviour
{

    public ItemSlotsUI slot1;
    public ItemSlotsUI slot2;
    public ItemSlotsUI slot3;

    public FillBar objectHealthBar;

    /// <summary>
    /// refItems needs at least numberOfSlots entries, and at least one, because slot1 is always
    /// filled. Slots 2 and 3 are only ever switched on here.
    /// </summary>
    public void setUp(int numberOfSlots, List<RepairItem> refItems, float current, float totalHealth)
    {
        slot1.GetComponent<ItemSlotsUI>().setItemCollected(refItems[0].item.ItemIdle);
        if(numberOfSlots >= 2)
        {
            slot2.gameObject.SetActive(true);
            slot2.setItemCollected(refItems[1].item.ItemIdle);
        }
        if(numberOfSlots >= 3)
        {
            slot3.gameObject.SetActive(true);
            slot3.setItemCollected(refItems[2].item.ItemIdle);
        }

        // Passes health as a fraction, so 30 of 120 gives 0.25.
        objectHealthBar.init(current/totalHealth);

    }

    public void hightlightSlot(int i)
    {
        // In these three switches, any index other than 0, 1 or 2 is ignored.
        switch (i)
        {
            case 0:
                slot1.HightSlot();
                break;
            case 1:
                slot2.HightSlot();
                break;
            case 2:
                slot3.HightSlot();
                break;
        }
    }
    public void resetSlots(int i)
    {
        switch (i)
        {
            case 0:
                slot1.DefaultSlot();
                break;
            case 1:
                slot2.DefaultSlot();
                break;
            case 2:
                slot3.DefaultSlot();
                break;
        }
    }

    public void CompleteSlot(int i)
    {
        switch (i)
        {
            case 0:
                slot1.collectedItem();
                break;
            case 1:
                slot2.collectedItem();
                break;
            case 2:
                slot3.collectedItem();
                break;
        }
    }
}

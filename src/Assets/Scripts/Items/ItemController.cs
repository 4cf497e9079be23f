/*
 * Swaps an item's sprite between the idle and active images from ItemManager's list, chosen by
 * ItemId, showing active while a collider stays in its trigger and the item is not held. A
 * Player-tagged collider inside the trigger registers this object as that player's itemTouching
 * and clears it on exit; invoking pickUpItem destroys the object.
 */
using UnityEngine;
using UnityEngine.Events;

public class ItemController : MonoBehaviour {

    public int ItemId;
    public SpriteRenderer spriteRenderer;

    public bool interactive;

    public bool held;

    public UnityEvent pickUpItem;

    // Use this for initialization
    void Start ()
    {
        pickUpItem = new UnityEvent();
        pickUpItem.AddListener(() => { ItemPickedUp(); });
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Holding overrides any trigger contact, so a carried item shows its idle sprite.
        if(held == true)
        {
            interactive = false;
        }

        if(interactive == false)
        {
            spriteRenderer.sprite = ItemManager.instance.ItemList[ItemId].ItemIdle;
        }
        else
        {
            spriteRenderer.sprite = ItemManager.instance.ItemList[ItemId].ItemActive;
        }
	}

    public void OnTriggerStay2D (Collider2D collision)
    {
        if(held == false)
        {
            interactive = true;
            if (collision.CompareTag("Player"))
            {
                collision.gameObject.GetComponent<PlayerController>().itemTouching = this.gameObject;
            }
        }
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        if (held == false)
        {
            interactive = false;
            if (collision.CompareTag("Player"))
            {
                collision.gameObject.GetComponent<PlayerController>().itemTouching = null;
            }
        }
    }

    public void ItemPickedUp()
    {
        Destroy(this.gameObject);
    }
}

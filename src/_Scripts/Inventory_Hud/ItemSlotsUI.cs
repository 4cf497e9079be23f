/*
 * Sets an inventory slot's sprite and shows its state by scaling the image. Setting a new item
 * resets the scale to full size.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemSlotsUI : MonoBehaviour
{
    public Image ItemImage;

    public void setItemCollected(Sprite item)
    {
        ItemImage.sprite = item;
        DefaultSlot();
    }

    public void collectedItem()
    {
        // Zero scale on x and y hides the image without disabling its object.
        ItemImage.gameObject.transform.localScale = new Vector3(0f, 0f, 1f);
    }

    public void HightSlot()
    {
        ItemImage.gameObject.transform.localScale = new Vector3(.7f, .7f, 1f);
    }

    public void DefaultSlot()
    {
        ItemImage.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
    }
}

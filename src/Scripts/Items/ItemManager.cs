/*
 * Holds the item definitions, each an ID and two sprites, behind a single static instance; later
 * copies destroy their GameObject. getRandomItem picks uniformly from ItemList.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class item
{
    public int ID;
    public Sprite ItemIdle;
    public Sprite ItemActive;
}

public class ItemManager : MonoBehaviour {

    public static ItemManager instance;

    public List<item> ItemList;

	// Use this for initialization
	public void Awake () {
        if(instance == null)
        {
            instance = this;
        }else
        {
            Destroy(this.gameObject);
        }
	}

    public item getRandomItem()
    {
        int selectedItem = Random.Range(0, ItemList.Count);

        return ItemList[selectedItem];
    }
}

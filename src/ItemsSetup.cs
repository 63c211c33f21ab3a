/*
 * Holds item definitions in three inspector arrays (weapons, foods, others) plus the crafting
 * recipes. On first access it merges the three arrays into one lookup keyed by item type. A static
 * accessor finds and caches the scene instance so other components can query items and sprites.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemsSetup : MonoBehaviour {

	private static ItemsSetup _instance;
    public static ItemsSetup Instance
    {
        get
        {
            // Searches the scene only while nothing is cached; if no instance exists, this returns
            // null and searches again on the next call.
            if (_instance == null)
            {
                _instance = FindObjectOfType<ItemsSetup>();
            }
            return _instance;
        }
    }

    public ItemStats[] weapons;
    public FoodStats[] foods;
    public ItemStats[] others;

    Dictionary<ItemType, ItemStats> _itemsDictionary;
    public Dictionary<ItemType, ItemStats> itemsDictionary
    {
        get
        {
            // Built once, so later edits to the arrays are not reflected; every array must be
            // assigned, since iterating a null one throws.
            if (_itemsDictionary == null)
            {
                _itemsDictionary = new Dictionary<ItemType, ItemStats>();

                foreach (var item in weapons)
                {
                    // For a repeated type the first entry wins, in the order weapons, foods,
                    // others; later duplicates are only logged by type name.
                    if (!_itemsDictionary.ContainsKey(item.type))
                    {
                        _itemsDictionary.Add(item.type, item);
                    }
                    else
                    {
                        Debug.Log(item.type.ToString());
                    }
                }
                foreach (var item in foods)
                {
                    if (!_itemsDictionary.ContainsKey(item.type))
                    {
                        _itemsDictionary.Add(item.type, item);
                    }
                    else
                    {
                        Debug.Log(item.type.ToString());
                    }
                }

                foreach (var item in others)
                {
                    if (!_itemsDictionary.ContainsKey(item.type))
                    {
                        _itemsDictionary.Add(item.type, item);
                    }
                    else
                    {
                        Debug.Log(item.type.ToString());
                    }
                }
            }


            return _itemsDictionary;
        }
    }

    public CraftingRecipe[] recipes;


    public void Awake () {
		
	}

    public Sprite GetItemSprite(ItemType type)
    {
        // The dictionary indexer throws KeyNotFoundException for a type with no entry.
        return itemsDictionary[type].inventoryItemSprite;
    }
}

using System.Collections.Generic;
using UnityEngine;

public class InventoryBackpack : MonoBehaviour {

	private static InventoryBackpack _instance;
	public static InventoryBackpack Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<InventoryBackpack>();
			}
			return _instance;
		}
	}

	// An item whose count reaches 0 leaves the backpack.
	public Dictionary<ItemType, InventoryItem> itemsDictionary = new Dictionary<ItemType, InventoryItem>();
}

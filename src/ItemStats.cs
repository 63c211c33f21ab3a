using UnityEngine;

[System.Serializable]
public class ItemStats
{
	public ItemType type;
	public string itemName;
	public Sprite inventoryItemSprite;
}

[System.Serializable]
public class FoodStats : ItemStats
{
}

// An item held, or one that a recipe takes.
[System.Serializable]
public class InventoryItem
{
	public ItemType type;
	public int count;
}

[System.Serializable]
public class CraftingRecipe
{
	public ItemType result;
	public InventoryItem[] ingredients;
}

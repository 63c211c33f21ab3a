using UnityEngine;
using UnityEngine.UI;

public class RecipeItem : MonoBehaviour {

	public CraftingRecipe craftingRecipe;
	public Text text;
	public Button button;

	public void ItemClick()
	{
		RecipesWindow.Instance.selectedRecipe = craftingRecipe;
	}
}

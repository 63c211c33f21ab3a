/*
 * Shows one button per crafting recipe in a grid and tints each button by whether the backpack
 * holds enough of every ingredient. On enable it clears the grid's recipe children, builds one
 * item per recipe, clicks the first and refreshes the tints. UpdateAvailability is public, so it
 * can be run again on its own.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class RecipesWindow : MonoBehaviour {
    private static RecipesWindow _instance;
    public static RecipesWindow Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<RecipesWindow>();
            }
            return _instance;
        }
    }

    public Color activeColor = Color.white;
    public Color inactiveColor = Color.gray;

    public GameObject recipeItemPrefab;

    public Transform recipesGridTrf;

    public List<RecipeItem> recipeItems;

    bool isStarted;
    bool isInitialized;

    public PlayerData pdata;
    public CraftingRecipe selectedRecipe;


    void Start () {
        // Find returns null when no object has that name, and then the GetComponent call throws.
        pdata = GameObject.Find("GameController").GetComponent<PlayerData>();
        isStarted = true;
	}

    public void DeleteChildrens(Transform tr)
    {
        RecipeItem[] children = tr.GetComponentsInChildren<RecipeItem>();

        for (int i = 0; i < children.Length; i++)
        {
            Destroy(children[i].gameObject);
        }
    }

    void OnEnable()
    {
        // Clears old buttons before rebuilding so re-enabling does not stack duplicates.
        DeleteChildrens(recipesGridTrf);

        if (!isInitialized)
        {
            recipeItems = new List<RecipeItem>();

            foreach (var recipe in ItemsSetup.Instance.recipes)
            {
                var recipeItem = Instantiate(recipeItemPrefab).GetComponent<RecipeItem>();
                

                recipeItem.craftingRecipe = recipe;
                recipeItem.transform.SetParent(recipesGridTrf, false);

                // The label is the result item's name; a result type missing from the item lookup
                // throws here.
                recipeItem.text.text = ItemsSetup.Instance.itemsDictionary[recipe.result].itemName;

                // Prefixes the label to the clone's name, so a result named Axe gives "Axe"
                // followed by the prefab clone name.
                recipeItem.name = recipeItem.text.text + recipeItem.name;

                recipeItems.Add(recipeItem);
            }
        }

        // Clicks the first recipe so one is selected whenever any exist.
        if(recipeItems != null && recipeItems.Count > 0)
            recipeItems.First().ItemClick();

        UpdateAvailability();
    }

    public void UpdateAvailability()
    {
        foreach (var item in recipeItems)
        {
            // A recipe stays active unless an ingredient is absent or short; needing 3 with 2 held
            // gives 3 > 2, so it turns inactive.
            bool active = true;

            foreach (var ingredient in item.craftingRecipe.ingredients)
            {

                if (!InventoryBackpack.Instance.itemsDictionary.ContainsKey(ingredient.type)
                    || (ingredient.count > InventoryBackpack.Instance.itemsDictionary[ingredient.type].count))
                {
                    active = false;
                    break;
                }

            }

            // ColorBlock is a struct, so it is copied, edited and assigned back; highlighted
            // matches normal so hovering keeps the tint.
            ColorBlock block = item.button.colors;
            block.normalColor = active ? activeColor : inactiveColor;
            block.highlightedColor = block.normalColor;
            item.button.colors = block;

        }
    }


}

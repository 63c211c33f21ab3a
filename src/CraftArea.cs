/*
 * Trigger zone that sets the player's recipe list to recList while the player is inside and back
 * to RecipeList.Main on exit; Awake tints its material with color.
 */
using UnityEngine;

public class CraftArea : MonoBehaviour {

	public RecipeList recList;
	public Color color = Color.red;
	// Use this for initialization
	void Awake () {
		GetComponent<Renderer>().material.color = color;
	}


	void OnTriggerEnter(Collider col)
	{
		if(col.CompareTag("Player"))
		{
			GameController.Instance.playerData.recList = recList;
		}
	}
	
	void OnTriggerExit(Collider col)
	{
		if(col.CompareTag("Player"))
		{
			GameController.Instance.playerData.recList = RecipeList.Main;
		}
	}
}

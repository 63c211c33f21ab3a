using UnityEngine;

public class PlayerData : MonoBehaviour {

	public GameState gameState = GameState.None;
	public int XP;
	public int[] counterKilled = new int[2];
	public RecipeList recList = RecipeList.Main;
	public int health = 100;
	public int healthMax = 100;

	// Clamped between 0 and healthMax; the player dies once, when it reaches 0.
	public void ChangeHealth(int delta)
	{
		if (health <= 0) return;
		health = Mathf.Clamp(health + delta, 0, healthMax);
		if (health == 0)
		{
			GameObject.Find("FPSController").GetComponent<PlayerController>().Death();
		}
	}
}

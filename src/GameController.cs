using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

	private static GameController _instance;
	public static GameController Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<GameController>();
			}
			return _instance;
		}
	}

	public PlayerData playerData;
	public int scores;
	public int scoresToNewLife;
	public Text textToNewLife;
	public GameObject ScreenWin;
	public GameObject ScreenLose;
	public GameObject btnCreator;
	public GameObject joystick;
	// Half of the 2.72 floor that Creator scales to.
	public float fbGridSize = 1.36f;
	public ScoreText sc1;
	public ScoreText sc2;

	void Awake () {
		playerData = GetComponent<PlayerData>();
	}

	public void HideJOY()
	{
		joystick.SetActive(false);
	}

	public void AddBotCounter()
	{
		GameObject.Find("FPSController").GetComponent<PlayerController>().mission_Kills++;
	}

	public void PlayerXPAdd(int xp)
	{
		playerData.XP += xp;
	}

	public void LootTheItem(ItemType type)
	{
		InventoryItem item;
		if (InventoryBackpack.Instance.itemsDictionary.TryGetValue(type, out item))
		{
			item.count++;
		}
		else
		{
			InventoryBackpack.Instance.itemsDictionary.Add(type, new InventoryItem { type = type, count = 1 });
		}
	}

	public void ConsumeItem(ItemType type)
	{
		InventoryItem item;
		if (InventoryBackpack.Instance.itemsDictionary.TryGetValue(type, out item) && --item.count <= 0)
		{
			InventoryBackpack.Instance.itemsDictionary.Remove(type);
		}
	}
}

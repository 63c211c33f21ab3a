/*
 * Shop entry. Awake fills the UI from the inspector fields. BuyR, when the score covers cost, adds
 * count copies of itemt to the inventory, reports the purchase, subtracts cost and refreshes both
 * score displays.
 */
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class BuyRes : MonoBehaviour {

	public GameController gc;

	public Image imgRes;
	public Text txtRes;
	public Text txtCount;
	public Text txtCost;
	public ItemType itemt;
	public int count;
	public int cost;
	public string txt;
	public Sprite sp;
	// Use this for initialization
	void Awake () {
		imgRes.sprite = sp;
		txtRes.text = txt;
		txtCost.text = cost.ToString();
		txtCount.text = "x" +count.ToString();
	}

	public void BuyR()
	{
		// A score equal to cost is enough; otherwise nothing happens.
		if(gc.scores >= cost)
		{
			for(int i = 0; i < count; i++)
			{
				gc.LootTheItem(itemt);
			}

			GameObject.Find("GBNFlurry").GetComponent<TestScript>().pSetEventKeyVal("Buy Item", itemt.ToString());

			gc.scores -= cost;
			gc.sc1.UpdSc();
			gc.sc2.UpdSc();
		}
	}

}

using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class ScoreText : MonoBehaviour {

	public void UpdSc()
	{
		GetComponent<Text>().text = GameController.Instance.scores.ToString();
	}
}

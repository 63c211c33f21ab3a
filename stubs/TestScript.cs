// Stand-in for the script on the "GBNFlurry" analytics object: the analytics service is not
// rebuilt here, so an event is only logged.
using UnityEngine;

public class TestScript : MonoBehaviour
{
	public void pSetEventKeyVal(string key, string value)
	{
		Debug.Log("Analytics event: " + key + " = " + value);
	}
}

/*
 * Button handler that takes the player out of whichever boat Boat.OnTriggerEnter last assigned.
 */
using UnityEngine;

public class BoatBtn : MonoBehaviour {

	public GameObject boat;

	public void SkipBoat()
	{
		if(boat != null)
		{
			boat.GetComponent<Boat>().SetInBoatFalse();
		}
	}
}

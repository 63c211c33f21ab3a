/*
 * Shows a bot's health as a red and white bar pair turned to match the camera. Empty fields fall
 * back to the parent bot, the main camera and a child renderer.
 */
using UnityEngine;

public class BotHPBar : MonoBehaviour {

	public AnimalBotController bot;
	public Transform camTrf;

	public Renderer rend;

	public Transform redBar;
	public Transform whiteBar;
	public float percentage;

	// Use this for initialization
	void Start () {
		if(bot == null)
		{
			bot = GetComponentInParent<AnimalBotController>();
		}

		if(camTrf == null)
		{
			camTrf = Camera.main.transform;
		}

		if(rend == null)
		{
			rend = GetComponentInChildren<Renderer>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (rend.isVisible == true)
		{
			// The float cast avoids integer division. For example, 3 of 10 health gives red 0.3
			// and white 0.7, so the two widths sum to 1. All of this is skipped while the renderer
			// is not visible.
			percentage = (float)bot.healthCurrent / bot.healthMax;
			redBar.localScale = new Vector3(percentage, redBar.localScale.y, redBar.localScale.z);
			whiteBar.localScale = new Vector3(1.0f - percentage, redBar.localScale.y, redBar.localScale.z);
			transform.rotation = camTrf.rotation;
		}
	}
}

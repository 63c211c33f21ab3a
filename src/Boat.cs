/*
 * Lets the player ride a boat. A Player-tagged collider entering the trigger while the lockout
 * timer is zero switches off the player's gravity and head bob, matches their yaw to the boat,
 * shows the BOATBTN object and tells its BoatBtn which boat to leave. While the player is aboard,
 * FixedUpdate turns the input axes into force and torque on the boat's Rigidbody, and Update holds
 * the player 0.3 units above the boat. SetInBoatFalse undoes this and starts a 5 second lockout.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.CrossPlatformInput;
using Random = UnityEngine.Random;

public class Boat : MonoBehaviour {

	public float timer;
	public float speed;
	public float speedRot;
	private Rigidbody rb;

	public Transform pltr;

	public bool inBoat;
	public GameObject btn;

	public void SetInBoatFalse()
	{
		// Starts the lockout. OnTriggerEnter ignores the player until Update has brought this back
		// to exactly 0.
		timer = 5.0f;
		inBoat = false;
		pltr.GetComponent<Rigidbody>().useGravity = true;
		pltr.GetComponent<FirstPersonController>().m_UseHeadBob = true;
		btn.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
	}
	
	// Use this for initialization
	void Awake () {
		btn = GameObject.Find("BOATBTN");
		pltr = GameObject.Find("FPSController").transform;
		rb = GetComponent<Rigidbody>();
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.CompareTag("Player"))
		{
			if(timer == 0)
			{
				inBoat = true;
				pltr.GetComponent<Rigidbody>().useGravity = false;
				pltr.GetComponent<FirstPersonController>().m_UseHeadBob = false;
				btn.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				pltr.rotation = Quaternion.Euler(pltr.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, pltr.rotation.eulerAngles.z);
				btn.GetComponent<BoatBtn>().boat = gameObject;
			}
		}	
	}

	void FixedUpdate () {
		if(inBoat == true)
		{
			// Axis values within ±0.3 are ignored; past that, force scales with the signed axis,
			// so negative input drives the boat backward.
			if(Mathf.Abs(CrossPlatformInputManager.GetAxis("Vertical")) > 0.3f)
			{
				pltr.rotation = Quaternion.Euler(pltr.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, pltr.rotation.eulerAngles.z);
				rb.AddForce(transform.forward * speed * CrossPlatformInputManager.GetAxis("Vertical"));
			}

			if(Mathf.Abs(CrossPlatformInputManager.GetAxis("Horizontal")) > 0.3f)
			{
				pltr.rotation = Quaternion.Euler(pltr.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, pltr.rotation.eulerAngles.z);
				rb.AddTorque(transform.up * speedRot * CrossPlatformInputManager.GetAxis("Horizontal"));
			}
		}

	}

	void Update()
	{
		if(timer > 0)
		{
			timer -= Time.deltaTime;
		}
		else
		{
			// Clamped to exactly 0 so the equality check in OnTriggerEnter can pass.
			timer = 0.0f;
		}

		if(inBoat == true)
		{
			pltr.position = transform.position + new Vector3(0.0f, 0.3f, 0.0f);
		}
	}
}

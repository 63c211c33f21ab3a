/*
 * Tracks a player's mission goals and ends the round when a goal is met or the player dies. Start
 * loads the saved money and fills the per-weapon ammo labels after a short delay. Update counts
 * the timer down and checks the distance, kill and timer goals on every fifth frame, calling Win.
 * Win and Lose both clear isActive, show an end screen through the GameController and freeze time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour {	
	public AudioSource getHitSound;

	public bool isActive;

	public int money;

	public bool missionFlag_Kills;
	public int missionFlag_KillsNeed;
	public bool missionFlag_Distance;
	public bool missionFlag_Timer;

	public int mission_Kills;
	public float mission_Distance;
	public float mission_Timer;
	public Vector3 mission_Target;
		
	public Text[] wtxt;
	WeaponController wc;
	public PlayerData playerData;
	
	// Use this for initialization
	void Start () {		
		isActive = true;
		
		wc = GetComponent<WeaponController>();
		
		// Uses 300 when no "money" key is saved.
		money = PlayerPrefs.HasKey("money")?PlayerPrefs.GetInt("money"):300;
		
		UpdateScore();
		StartCoroutine(UpdateWGUIALL());
	}
	public void GetHit(int damage){
		getHitSound.Play();
		playerData.ChangeHealth(-damage);
	}
	public void UpdMissionGUI(){
	}
	public void UpdateScore(){
	}
	IEnumerator UpdateWGUIALL(){
		yield return new WaitForSeconds(0.25f);
		for(int i=0;i<wc.weapons.Length;i++){
			// The label shows rounds left in the magazine over bulletsMag times bulletsMagSize, so
			// 12 loaded with 5 magazines of 12 reads "12/60".
			wtxt[i].text = wc.weapons[i].bulletsInMag.ToString()+"/"+(wc.weapons[i].bulletsMag*wc.weapons[i].bulletsMagSize).ToString();
		}
	}
	public void UpdateWGUI(){
			wtxt[wc.currentWeaponId].text = wc.weapons[wc.currentWeaponId].bulletsInMag.ToString()+"/"+(wc.weapons[wc.currentWeaponId].bulletsMag*wc.weapons[wc.currentWeaponId].bulletsMagSize).ToString();
	}
	// Update is called once per frame
	void Update () {
		if(isActive){
			
			// The timer drops while isActive even if missionFlag_Timer is off.
			mission_Timer-=Time.deltaTime;
				
			// Goals are checked only on frames divisible by 5, so a win can come up to four frames
			// late.
			if(Time.frameCount%5==0){
				
				if(missionFlag_Distance){
					mission_Distance = Vector3.Distance(transform.position,mission_Target);
					if(mission_Distance<=2){
						StopAll();
						Win();
					}
				}
				
				if(missionFlag_Kills){
					if(mission_Kills>=missionFlag_KillsNeed){
						StopAll();
						Win();
					}
				}
				
				if(missionFlag_Timer){
					if(mission_Timer<=0){
						mission_Timer = 0;
						StopAll();
						Win();
					}
				}
			}
		}
		if(Time.frameCount%20==0){
			UpdateMissionGUI();
		}
	}
	public void UpdateMissionGUI(){
	}
	public void Death(){
		// The integer division rounds scores down to a multiple of 200, so scores of 450 give 2
		// and a target of 500+400=900.
		GameObject.Find("GameController").GetComponent<GameController>().scoresToNewLife = 500+200*(int)(GameObject.Find("GameController").GetComponent<GameController>().scores/200);
		GameObject.Find("GameController").GetComponent<GameController>().textToNewLife.text =
			GameObject.Find("GameController").GetComponent<GameController>().scoresToNewLife.ToString();
		Debug.LogWarning("YOU DIE!");
		GameObject.Find("sndDie").GetComponent<AudioSource>().Play();
		StopAll();
		Lose();
	}
	public void HideGameGUI(){
		GameObject.Find("Game").SetActive(false);
	}
	public void Win(){
		isActive = false;
		Debug.LogWarning("YOU WIN!");
		GameObject.Find("GameController").GetComponent<GameController>().ScreenWin.SetActive(true);
		GameObject.Find("GameController").GetComponent<GameController>().HideJOY();
		// Update still runs at a timeScale of zero, but with isActive false it skips every goal
		// check.
		Time.timeScale = 0;
	}
	public void Lose(){
		isActive = false;
		Debug.LogWarning("YOU LOSE!");
		GameObject.Find("GameController").GetComponent<GameController>().ScreenLose.SetActive(true);
		GameObject.Find("GameController").GetComponent<GameController>().HideJOY();
		Time.timeScale = 0;
	}
	public void StopAll(){
	}
	public void StartAll(){
	}
}

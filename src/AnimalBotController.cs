/*
 * Drives a wandering animal or fish bot. While the game state is None, each frame it moves the bot
 * according to its BotState and now and then switches state at random. For objects tagged Animal
 * it also chases, attacks or flees from the player, depending on BotAggressiveness. GetHit lowers
 * health. When health reaches zero, Update calls Death, which awards score, XP, kill counts and
 * loot, and later frames run DelayedDestroy until the object is gone. Removal, by death or by
 * straying past a distance limit, also drops the object from its spawn point's bots list and from
 * the shared SpawnAnimalBot.Bots list.
 */
using UnityEngine;
using System.Collections.Generic;
using Random = UnityEngine.Random;

[RequireComponent(typeof(AudioSource))]
public class AnimalBotController : MonoBehaviour {

	public bool isAlive = true;
	public Renderer meshRenderer;
	public Material[] materials;
	/// <summary>
	/// Index into materials. Awake uses it as given unless isRandomMaterial replaces it, so it must
	/// stay below materials.Length.
	/// </summary>
	public int materialNumber;
	public bool isRandomMaterial;

	public Transform spine;

	public BotState state;
	public BotType type;
	public GameObject lootPrefab;
	public bool pickLootIntoInventory = true;
	public ItemType lootType = ItemType.Meat;

	public int healthCurrent;

	public float distToFollow = 60.0f;
	public float distToAttack = 5.0f;
	public float moveSpeed = 1.0f;
	public int healthMax = 10;
	public int damage = 1;
	private float attackTimer;
	private bool canAttack = true;
	public float attackTime = 1.0f;
	public GameObject attackingPlace;

	public BotAggressiveness isAggressive = BotAggressiveness.Calm;

	/// <summary>
	/// When true the bot moves along -forward instead of forward, and a chase turns the model a
	/// further 180 degrees so that -forward points at the player.
	/// </summary>
	public bool moveback;

	private float _runSpeed = 0.0f;
	private float _turnSpeed = 0.0f;
	/// <summary>
	/// Seconds a corpse stays before DelayedDestroy removes it; Awake overwrites the initializer
	/// with 2.5.
	/// </summary>
	private float _deadTimer = 10.0f;
	private Animator _animator;
	/// <summary>
	/// Last yaw worked out by the chase, flee or border-bounce code.
	/// </summary>
	private Quaternion _tq;

	public GameController gameController;
	private Transform _playerTrf;

	public float aggressiveDistanceFromSP = 70.0f;

	public bool hasSound;
	private AudioSource sound;
	public AudioClip soundAttack;
	public AudioClip soundGetHit;
	public AudioClip soundDeath;

	public SpawnAnimalBot parentSpawnPoint;
	public float currentDistance;
	public float currentDistanceFromSP;
	public float farDistance = 120.0f;

	/// <summary>
	/// Half the numeric value of state, sent to the animator's Speed parameter, so it depends on
	/// the BotState enum values.
	/// </summary>
	private float _speedAnimParam
	{
		get { return (((int)state) / 2.0f); }
	}


	private void Awake()
	{
		// A material is picked only when a renderer and at least one material are set. A random
		// pick covers the whole array because the int overload of Random.Range excludes its upper
		// bound.
		if (meshRenderer != null && materials.Length > 0)
		{
			if (isRandomMaterial)
			{
				materialNumber = Random.Range(0, materials.Length);
			}
			meshRenderer.material = materials[materialNumber];
		}
		if (spine == null)
		{
			spine = transform.FindChild("Spine");
		}

		// GameObject.Find returns null when no FPSController exists, so reading .transform throws
		// and lands in the catch; the error is logged and _playerTrf stays null.
		try
		{
			gameController = FindObjectOfType<GameController>();

			_playerTrf = GameObject.Find("FPSController").transform;
		}
		catch (System.Exception ex)
		{
			Debug.LogError("AnimalBotController -> gameController or playerTrf is not set\n" + ex.Message);
		}

		_deadTimer = 2.5f;

		healthCurrent = healthMax;
		_animator = GetComponent<Animator>();
		sound = GetComponent<AudioSource>();
		// hasSound needs both the attack and death clips; without both, PlaySound plays nothing,
		// soundGetHit included.
		if (soundAttack != null && soundDeath != null)
		{
			hasSound = true;
		}
	}

	private void OnEnable()
	{
		// Every enable restarts the bot walking. Fish never touch the animator.
		state = BotState.Walk;
		if (type != BotType.Fish)
		{
			_animator.SetInteger("State", (int)state);
			_animator.SetFloat("Speed", _speedAnimParam);
		}
	}

	/// <summary>
	/// Stores the new state and, for non-fish, pushes it to the animator. Run also picks a new turn
	/// rate between -65 and 65 degrees per second, and Walk keeps using it because no other branch
	/// resets it. Attack sets no Speed, and Death is set directly by Death rather than through
	/// here.
	/// </summary>
	private void ChangeState(BotState newState)
	{
		state = newState;
		if (type == BotType.Fish) return;
		if (state == BotState.Idle)
		{
			_animator.SetInteger("State", (int)state);
			_animator.SetFloat("Speed", _speedAnimParam);
			_animator.SetFloat("Randomizer", Random.Range(0.0f, 1.0f));
		}
		else if (state == BotState.Run)
		{
			_animator.SetInteger("State", (int)state);
			_animator.SetFloat("Speed", _speedAnimParam);
			_turnSpeed = Random.Range(-65.0f, 65.0f);
		}
		else if (state == BotState.Walk)
		{
			_animator.SetInteger("State", (int)state);
			_animator.SetFloat("Speed", _speedAnimParam);
		}
		else if (state == BotState.Attack)
		{
			_animator.SetInteger("State", (int)state);
			_animator.SetFloat("Randomizer", Random.Range(0.0f, 1.0f));
		}
	}

	private void Update()
	{
		// Bots freeze, death timers included, whenever the game state is anything but None.
		if (gameController.playerData.gameState != GameState.None) return;

		if (isAlive)
		{
			if (healthCurrent > 0)
			{
				if (parentSpawnPoint)
				{
					// Without a spawn point this keeps its earlier value (0 at first), so the bot
					// always counts as inside aggressiveDistanceFromSP.
					currentDistanceFromSP = Vector3.Distance(parentSpawnPoint.transform.position, transform.position);
				}

				// Only a damaged bot changes temperament. Near its spawn point Calm becomes
				// Aggressive and Weak becomes Flee; farther out Aggressive returns to Calm. Flee
				// is not reverted here.
				if (healthCurrent < healthMax)
				{
					if (currentDistanceFromSP < aggressiveDistanceFromSP)
					{
						if (isAggressive == BotAggressiveness.Calm)
						{
							isAggressive = BotAggressiveness.Aggressive;
						}
						else if (isAggressive == BotAggressiveness.Weak)
						{
							isAggressive = BotAggressiveness.Flee;
						}
					}
					else
					{
						if (isAggressive == BotAggressiveness.Aggressive)
						{
							isAggressive = BotAggressiveness.Calm;
						}
					}
				}

				if (state == BotState.Run)
				{
					// Yaw is rebuilt from Euler angles, which zeroes pitch and roll each frame.
					// Run moves at five times _runSpeed and Walk at three times; Idle and Attack
					// do not move here.
					transform.rotation = Quaternion.Euler(new Vector3(0, transform.rotation.eulerAngles.y + _turnSpeed * Time.deltaTime, 0));
					if (!moveback)
					{
						transform.position += transform.forward * _runSpeed * 5.0f * Time.deltaTime;
					}
					else
					{
						transform.position -= transform.forward * _runSpeed * 5.0f * Time.deltaTime;
					}
				}
				else if (state == BotState.Walk)
				{
					transform.rotation = Quaternion.Euler(new Vector3(0, transform.rotation.eulerAngles.y + _turnSpeed * Time.deltaTime, 0));
					if (!moveback)
					{
						transform.position += transform.forward * _runSpeed * 3.0f * Time.deltaTime;
					}
					else
					{
						transform.position -= transform.forward * _runSpeed * 3.0f * Time.deltaTime;
					}
				}


				// On every twelfth frame one roll of 0..79 may call ChangeState: 0 gives Idle, 1
				// gives Run and 2 gives Walk, so each check has a 3 in 80 chance.
				if (Time.frameCount % 12 == 0)
				{
					int rnd = Random.Range(0, 80);
					if (rnd == 0)
					{
						ChangeState(BotState.Idle);
					}

					if (rnd == 1)
					{
						ChangeState(BotState.Run);
					}

					if (rnd == 2)
					{
						ChangeState(BotState.Walk);
					}
				}
				// Tagged animals are destroyed beyond farDistance. Destroy takes effect at the end
				// of the frame, so the code below still runs this frame.
				if (gameObject.tag == "Animal")
				{
					currentDistance = Vector3.Distance(_playerTrf.position, transform.position);
					if (currentDistance > farDistance)
					{
						if (parentSpawnPoint != null)
						{
							parentSpawnPoint.bots.Remove(gameObject);
						}

						if (SpawnAnimalBot.Bots.Contains(gameObject))
						{
							SpawnAnimalBot.Bots.Remove(gameObject);
						}
						Destroy(gameObject);
					}


					// A chase needs the player within distToFollow, an Aggressive bot and a bot
					// inside its spawn radius. The rotation is cut down to yaw so the bot does not
					// tilt toward the player's height.
					if (currentDistance < distToFollow && isAggressive == BotAggressiveness.Aggressive && currentDistanceFromSP < aggressiveDistanceFromSP)
					{
						_runSpeed = moveSpeed;
						transform.rotation = Quaternion.Euler(new Vector3(0, _tq.eulerAngles.y, 0));
						transform.rotation = Quaternion.LookRotation(_playerTrf.position - transform.position, Vector3.up);
						_tq = transform.rotation;
						if (!moveback)
						{
							transform.rotation = Quaternion.Euler(new Vector3(0, _tq.eulerAngles.y, 0));
						}
						else
						{
							transform.rotation = Quaternion.Euler(new Vector3(0, _tq.eulerAngles.y + 180, 0));
						}
						// The cooldown timer only runs down on chase frames while the bot is
						// disarmed. At zero it is reloaded with attackTime and the bot re-arms, so
						// each countdown uses the value loaded at the previous re-arm; the field
						// starts at 0.
						if (!canAttack)
						{
							if (attackTimer <= 0)
							{
								attackTimer = attackTime;
								canAttack = true;
							}
							else
							{
								attackTimer -= Time.deltaTime;
							}
						}
						else
						{
							// Hit range is measured from attackingPlace rather than from the bot's
							// origin, so attackingPlace must be assigned on any bot that chases.
							if (Vector3.Distance(_playerTrf.position, attackingPlace.transform.position) < distToAttack)
							{
								// The int Random.Range excludes its maximum, so damage 4 deals 2
								// to 4 and damage 1 deals 0 or 1.
								gameController.playerData.ChangeHealth(-Random.Range(damage / 2, damage + 1));
								PlaySound(soundAttack);
								ChangeState(BotState.Attack);
								canAttack = false;
							}
						}
						// The bot stops short of the player: with distToAttack 5 it halts once its
						// origin is within 3.75.
						if (currentDistance < distToAttack * 0.75f)
						{
							_runSpeed = 0.0f;
						}
						else
						{
							_runSpeed = moveSpeed;
						}
					}
					else if (currentDistance < distToFollow && isAggressive == BotAggressiveness.Flee)
					{
						transform.rotation = Quaternion.Euler(new Vector3(0, _tq.eulerAngles.y, 0));
						transform.rotation = Quaternion.LookRotation(_playerTrf.position - transform.position, Vector3.up);
						_tq = transform.rotation;
						transform.rotation = Quaternion.Euler(new Vector3(0, _tq.eulerAngles.y + 180, 0));
						_runSpeed = moveSpeed;
					}
					else
					{
						_runSpeed = moveSpeed;
					}
				}
				// Fish are matched by object name and use a fixed 180 despawn radius. Unlike
				// tagged animals, they are not removed from SpawnAnimalBot.Bots here.
				if (this.name == "BotFish")
				{
					currentDistance = Vector3.Distance(_playerTrf.position, transform.position);
					if (currentDistance > 180.0f)
					{
						if (parentSpawnPoint != null)
						{
							parentSpawnPoint.bots.Remove(gameObject);
						}

						Destroy(gameObject);
					}

					_runSpeed = moveSpeed;
				}
			}
			else
			{
				// Death sets isAlive to false, so later frames go to DelayedDestroy instead of
				// calling it again.
				Death();
			}
		}
		else
		{
			DelayedDestroy();
		}
	}

	/// <summary>
	/// Reassigns the clip only when the names differ, then restarts playback.
	/// </summary>
	void PlaySound(AudioClip clip)
	{
		if (hasSound && clip != null)
		{
			if (sound.clip == null || sound.clip.name != clip.name)
			{
				sound.clip = clip;
			}
			sound.Play();
		}
	}

	/// <summary>
	/// Grants kill rewards through both GameController.Instance and the gameController field,
	/// counts the kill by BotType index and reports it through the TestScript component on an
	/// object found by name. Loot goes either straight into the inventory (lootType plus an
	/// AnimalSkin) or into the world as a dropped lootPrefab.
	/// </summary>
	void Death()
	{
		isAlive = false;
		state = BotState.Death;
		GameController.Instance.AddBotCounter();
		GameController.Instance.PlayerXPAdd(50);
		GameController.Instance.scores += 50;
		gameController.playerData.counterKilled[(int)type]++;
		GameObject.Find("GBNFlurry").GetComponent<TestScript>().pSetEventKeyVal("Kill Animal", gameObject.name);
		if (pickLootIntoInventory)
		{
			GameController.Instance.LootTheItem(lootType);
			GameController.Instance.LootTheItem(ItemType.AnimalSkin);
		}
		else
		{
			if (lootPrefab != null)
			{
				Instantiate(lootPrefab, transform.position, transform.rotation);
			}
		}
		// Fish disappear at once and need a spawn point. Other bots turn kinematic, play the death
		// animation and sound, and remain until DelayedDestroy's timer runs out.
		if (type == BotType.Fish)
		{
			parentSpawnPoint.bots.Remove(gameObject);
			Destroy(gameObject);
		}
		else
		{
			GetComponent<Rigidbody>().isKinematic = true;
			_animator.SetInteger("State", (int)state);
			GameObject.Find("GameController").GetComponent<GameController>().scores += 50;
			PlaySound(soundDeath);
		}
	}

	/// <summary>
	/// A negative dmg heals. The clamp keeps health in 0..healthMax, and Update calls Death on the
	/// next frame that finds health at 0.
	/// </summary>
	public void GetHit(int dmg)
	{
		healthCurrent -= dmg;
		healthCurrent = Mathf.Clamp(healthCurrent, 0, healthMax);
		PlaySound(soundGetHit);
	}

	/// <summary>
	/// After death, runs _deadTimer down each frame (2.5 seconds from Awake), then unregisters the
	/// bot from both spawn lists and destroys it.
	/// </summary>
	void DelayedDestroy()
	{
		_deadTimer -= Time.deltaTime;
		if (_deadTimer < 0.0f)
		{
			if (parentSpawnPoint != null)
			{
				parentSpawnPoint.bots.Remove(gameObject);
			}

			if (SpawnAnimalBot.Bots.Contains(gameObject))
			{
				SpawnAnimalBot.Bots.Remove(gameObject);
			}

			Destroy(gameObject);
		}
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.tag == "botBorder")
		{
			_tq = transform.rotation;
			// Touching a botBorder trigger turns the bot around by 180 degrees of yaw.
			transform.rotation = Quaternion.Euler(new Vector3(0, _tq.eulerAngles.y + 180, 0));
		}
	}

	/// <summary>
	/// Only flips isAlive. False skips Death and its rewards and sends Update straight to
	/// DelayedDestroy; true puts the bot back on the live branch with its current health.
	/// </summary>
	public void SetActive(bool on)
	{
		isAlive = on;
	}
}

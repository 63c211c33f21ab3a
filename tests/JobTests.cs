// One test a job of the game, on the example's scene, with frames run by the
// stand-in host and buttons and triggers called as the UI and physics would.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
	/// <summary>
	/// All tests share this prefs file in the temp folder. Start(true) deletes it so no saved data
	/// carries over between tests, and Start(false) keeps it to act as a restart.
	/// </summary>
	static readonly string prefs = Path.Combine(Path.GetTempPath(), "JobTests.PlayerPrefs.txt");

	/// <summary>
	/// xUnit builds a new instance for each test, so every test begins with a freshly loaded scene
	/// and an empty prefs file.
	/// </summary>
	public JobTests() { Start(true); }

	/// <summary>
	/// Clears the global state that outlives a scene load before loading again: time scale, a fixed
	/// random seed so bot wandering repeats, the static bot list (otherwise earlier bots stay
	/// counted) and the input axes set by the boat test. It then runs one frame before the test
	/// continues.
	/// </summary>
	static void Start(bool fresh)
	{
		if (fresh) File.Delete(prefs);
		PlayerPrefs.path = prefs;
		Time.timeScale = 1;
		UnityEngine.Random.InitState(1);
		SpawnAnimalBot.Bots.Clear();
		CrossPlatformInputManager.SetAxis("Vertical", 0);
		CrossPlatformInputManager.SetAxis("Horizontal", 0);
		Example.Load();
		Engine.Frames(1);
	}

	static GameController gc { get { return GameController.Instance; } }
	static PlayerData pd { get { return gc.playerData; } }
	static PlayerController pc { get { return Example.player.GetComponent<PlayerController>(); } }
	static Collider body { get { return Example.player.GetComponent<Collider>(); } }
	static AnimalBotController Bot(int i) { return SpawnAnimalBot.Bots[i].GetComponent<AnimalBotController>(); }
	/// <summary>
	/// Returns 0 for a type that has no entry instead of throwing, because using an item can remove
	/// its key.
	/// </summary>
	static int Held(ItemType t) { return InventoryBackpack.Instance.itemsDictionary.ContainsKey(t) ? InventoryBackpack.Instance.itemsDictionary[t].count : 0; }
	static float Far(AnimalBotController b) { return Vector3.Distance(b.transform.position, Example.player.transform.position); }

	/// <summary>
	/// Captures everything written to Console while act runs. The finally block puts the old writer
	/// back even if act throws, so later output does not go into a discarded StringWriter.
	/// </summary>
	static string Output(Action act)
	{
		TextWriter was = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { act(); } finally { Console.SetOut(was); }
		return log.ToString();
	}

	[Fact]
	public void Animals_wander_turn_at_borders_and_freeze_while_paused_or_time_stops()
	{
		Vector3 start = Bot(0).transform.position;
		Engine.Frames(50);
		Assert.NotEqual(start, Bot(0).transform.position);
		GameObject border = new GameObject("Border") { tag = "botBorder" };
		float heading = Bot(0).transform.rotation.eulerAngles.y;
		// The trigger call uses SendMessage, as physics would, with a collider on an object tagged
		// botBorder.
		Bot(0).gameObject.SendMessage("OnTriggerEnter", border.AddComponent<Collider>());
		// The border should turn the bot around: a heading of 300 becomes (300 + 180) % 360 = 120.
		Assert.Equal((heading + 180) % 360, Bot(0).transform.rotation.eulerAngles.y, 2);
		// Both the Pause state and a time scale of 0 must each freeze the bot on their own. The
		// second case sets the state back to None so that only time is stopped.
		foreach (Action stop in new Action[] { () => pd.gameState = GameState.Pause, () => { pd.gameState = GameState.None; Time.timeScale = 0; } })
		{
			stop();
			Vector3 at = Bot(0).transform.position;
			Engine.Frames(50);
			Assert.Equal(at, Bot(0).transform.position);
		}
		// Time has to run again, or the fish check below could not move anything.
		Time.timeScale = 1;
		GameObject fish = new GameObject("BotFish");
		// AddComponent on an inactive object delays the component's Awake until activation, so
		// type is already Fish when the component first wakes.
		fish.SetActive(false);
		fish.AddComponent<AnimalBotController>().type = BotType.Fish;
		fish.SetActive(true);
		Engine.Frames(600);
		Assert.NotEqual(new Vector3(0, 0, 0), fish.transform.position);
	}

	[Fact]
	public void Hurt_calm_animal_chases_and_bites_until_far_from_home_and_hurt_weak_animal_flees()
	{
		// Puts the player close to the spawned bots, so approach and flight show up as changes in
		// distance.
		Example.player.transform.position = new Vector3(10, 0, 20);
		AnimalBotController calm = Bot(0), weak = Bot(1);
		weak.isAggressive = BotAggressiveness.Weak;
		float weakFar = Far(weak);
		Engine.Frames(30);
		Assert.Equal(BotAggressiveness.Calm, calm.isAggressive);
		// Before any hit, a Weak animal already moves toward the player, while a Calm one stays
		// Calm.
		Assert.True(Far(weak) < weakFar);
		calm.GetHit(1);
		weak.GetHit(1);
		float calmFar = Far(calm);
		weakFar = Far(weak);
		Engine.Frames(100);
		Assert.Equal(BotAggressiveness.Aggressive, calm.isAggressive);
		Assert.Equal(BotAggressiveness.Flee, weak.isAggressive);
		Assert.True(Far(calm) < calmFar && Far(weak) > weakFar);
		Engine.Frames(200);
		// After 200 frames of chasing, bites must have landed, yet the player is still alive.
		Assert.InRange(pd.health, 1, 95);
		int health = pd.health;
		calm.damage = 1;
		calm.hasSound = true;
		// Gives the attack a sound and a damage value, so the attack branch that plays audio is
		// run as well.
		calm.soundAttack = calm.soundDeath = new AudioClip();
		Engine.Frames(200);
		Assert.True(pd.health < health);
		calm.GetHit(1);
		// Moving the animal's home 200 units away makes it give up the chase on the next frame,
		// even just after a hit.
		calm.parentSpawnPoint.transform.position = new Vector3(200, 0, 0);
		Engine.Frames(1);
		Assert.Equal(BotAggressiveness.Calm, calm.isAggressive);
	}

	[Fact]
	public void Killed_animal_scores_loots_and_is_destroyed_later_and_a_fish_at_once()
	{
		AnimalBotController deer = Bot(0), fish = Bot(1);
		deer.GetHit(3);
		// A hit of 3 leaves 7, so a deer starts with 10 health.
		Assert.Equal(7, deer.healthCurrent);
		deer.GetHit(100);
		// Overkill stops at 0 rather than going negative.
		Assert.Equal(0, deer.healthCurrent);
		// The kill, with its log line, is handled on the next frame, not inside GetHit.
		Assert.Contains("Kill Animal = Deer", Output(() => Engine.Frames(1)));
		Assert.Equal(1, pc.mission_Kills);
		Assert.Equal(50, pd.XP);
		Assert.Equal(100, gc.scores);
		Assert.Equal(1, pd.counterKilled[(int)BotType.Animal]);
		Assert.True(Held(ItemType.Meat) == 1 && Held(ItemType.AnimalSkin) == 1);
		Engine.Frames(120);
		// Unity's bool conversion of an Object is false once it is destroyed. The deer is still
		// present 120 frames after death and gone by 130.
		Assert.True(deer);
		Engine.Frames(10);
		Assert.False(deer);
		Assert.DoesNotContain(deer.gameObject, deer.parentSpawnPoint.bots);
		Assert.DoesNotContain(deer.gameObject, SpawnAnimalBot.Bots);

		fish.type = BotType.Fish;
		// With pickLootIntoInventory off, loot is spawned in the world from lootPrefab instead of
		// going into the backpack.
		fish.pickLootIntoInventory = false;
		fish.lootPrefab = Engine.Prefab("Loot");
		fish.GetHit(100);
		Engine.Frames(1);
		Assert.False(fish);
		// 100 from the deer plus 50 for the fish.
		Assert.Equal(150, gc.scores);
		Assert.Equal(1, pd.counterKilled[(int)BotType.Fish]);
		Assert.NotNull(GameObject.Find("Loot(Clone)"));
	}

	[Fact]
	public void Animals_far_from_the_player_despawn_and_fish_only_farther()
	{
		GameObject fish = SpawnAnimalBot.Bots[0];
		// The first bot is given the name BotFish and no tag, the only change before the player
		// moves away.
		fish.name = "BotFish";
		fish.tag = "Untagged";
		SpawnAnimalBot home = fish.GetComponent<AnimalBotController>().parentSpawnPoint;
		Example.player.transform.position = new Vector3(10, 0, 160);
		Engine.Frames(1);
		// At z = 160 the other bots are despawned from both lists, but the fish stays.
		Assert.Equal(new[] { fish }, SpawnAnimalBot.Bots);
		Assert.Equal(new[] { fish }, home.bots);
		Example.player.transform.position = new Vector3(10, 0, 200);
		Engine.Frames(1);
		// At z = 200 the fish is beyond its larger limit and is removed as well.
		Assert.False(fish);
		Assert.Empty(home.bots);
	}

	[Fact]
	public void Spawn_point_fills_itself_from_its_prefab()
	{
		SpawnAnimalBot point = UnityEngine.Object.FindObjectOfType<SpawnAnimalBot>();
		// The point spawns three Deer-named bots. Each one links back to the point, and the static
		// list holds the same objects in the same order.
		Assert.Equal(3, point.bots.Count);
		Assert.Equal(point.bots, SpawnAnimalBot.Bots);
		Assert.All(point.bots, b => Assert.Same(point, b.GetComponent<AnimalBotController>().parentSpawnPoint));
		Assert.All(point.bots, b => Assert.Equal("Deer", b.name));
	}

	[Fact]
	public void Health_bar_scales_to_health_and_faces_the_camera()
	{
		BotHPBar bar = Bot(0).GetComponentInChildren<BotHPBar>();
		Example.player.transform.rotation = Quaternion.Euler(0, 90, 0);
		Bot(0).GetHit(3);
		Engine.Frames(1);
		// With 7 of 10 health the red part scales to 0.7 and the white part to the remaining 0.3.
		Assert.Equal(0.7f, bar.redBar.localScale.x, 3);
		Assert.Equal(0.3f, bar.whiteBar.localScale.x, 3);
		// With the player turned to a yaw of 90, the bar's yaw must also be 90.
		Assert.Equal(90, bar.transform.rotation.eulerAngles.y, 2);
	}

	[Fact]
	public void Player_boards_steers_and_leaves_the_boat_then_waits_out_the_cooldown()
	{
		Boat boat = Example.boat;
		GameObject button = GameObject.Find("BOATBTN");
		// Boarding happens through the boat's trigger with the player's collider. It turns off
		// gravity and head bob and shows the boat button at scale 1.
		boat.gameObject.SendMessage("OnTriggerEnter", body);
		Assert.True(boat.inBoat);
		Assert.False(Example.player.GetComponent<Rigidbody>().useGravity);
		Assert.False(Example.player.GetComponent<FirstPersonController>().m_UseHeadBob);
		Assert.Equal(1, button.transform.localScale.x);
		CrossPlatformInputManager.SetAxis("Vertical", 1);
		CrossPlatformInputManager.SetAxis("Horizontal", 1);
		Engine.Frames(50);
		// With both axes at 1 for 50 frames, the boat must move forward past z = -19 and turn to a
		// yaw between 1 and 180.
		Assert.True(boat.transform.position.z > -19);
		Assert.InRange(boat.transform.rotation.eulerAngles.y, 1, 180);
		// While on board, the player is kept 0.3 above the boat's position.
		Assert.Equal(boat.transform.position + new Vector3(0, 0.3f, 0), Example.player.transform.position);
		button.GetComponent<BoatBtn>().SkipBoat();
		Assert.False(boat.inBoat);
		Assert.True(Example.player.GetComponent<Rigidbody>().useGravity);
		Engine.Frames(200);
		boat.gameObject.SendMessage("OnTriggerEnter", body);
		// After leaving, 200 frames are not enough to board again, but 260 are, so the cooldown
		// ends in between.
		Assert.False(boat.inBoat);
		Engine.Frames(60);
		boat.gameObject.SendMessage("OnTriggerEnter", body);
		Assert.True(boat.inBoat);
	}

	[Fact]
	public void Creator_snaps_the_preview_by_building_type_and_places_the_chosen_building()
	{
		Creator creator = Example.creator;
		gc.LootTheItem(ItemType.BWall);
		Example.player.transform.position = new Vector3(1, 0, 0);
		Example.player.transform.rotation = Quaternion.Euler(0, 50, 0);
		// Player at (1, 0, 0) facing yaw 50: the preview snaps to (2.72, 0, 2.72), to yaw 45 and
		// to a z scale of 0.272.
		Assert.StartsWith("preview", Example.Do("build BWall"));
		Assert.Equal(new Vector3(2.72f, 0, 2.72f).ToString(), creator.transform.position.ToString());
		Assert.Equal(45, creator.transform.rotation.eulerAngles.y, 2);
		Assert.Equal(0.272f, creator.transform.localScale.z);
		Example.Do("place");
		// Placing consumes the only BWall, stores it in the build saver and hides the creator
		// button by scaling it to 0.
		Assert.Equal(new Vector3(270, 135, 0).ToString(), creator.obj.transform.rotation.eulerAngles.ToString());
		Assert.False(InventoryBackpack.Instance.itemsDictionary.ContainsKey(ItemType.BWall));
		Assert.Equal(ItemType.BWall, GameObject.Find("_BUILDSAVER").GetComponent<BuildSaver>().builds[1].it);
		Assert.Equal(0, gc.btnCreator.transform.localScale.x);
		// Building type 5 snaps differently: z becomes 1.36, half of 2.72, while x stays 2.72.
		creator.objtype = 5;
		Engine.Frames(2);
		Assert.Equal(new Vector3(2.72f, 0, 1.36f).ToString(), creator.transform.position.ToString());
	}

	[Fact]
	public void Saved_buildings_come_back_ten_frames_after_a_restart()
	{
		BuildSaver saver = GameObject.Find("_BUILDSAVER").GetComponent<BuildSaver>();
		Transform floor = new GameObject("Floor").transform;
		// After ten wall adds, currentNum reads 0 again, before the floor is added.
		for (int i = 0; i < 10; i++) saver.AddBuild(ItemType.BWall, floor);
		Assert.Equal(0, saver.currentNum);
		floor.position = new Vector3(2.72f, 0, 5.44f);
		floor.rotation = Quaternion.Euler(270, 90, 0);
		saver.AddBuild(ItemType.BFloor, floor);
		saver.SaveAllBuilds();
		// Reloads the scene with the prefs file kept, as a restart would.
		Start(false);
		// Nine frames after the restart the floor is not there yet, and on the tenth it is.
		Engine.Frames(9);
		Assert.Null(GameObject.Find("BFloor(Clone)"));
		Engine.Frames(1);
		Transform loaded = GameObject.Find("BFloor(Clone)").transform;
		Assert.Equal(floor.position.ToString(), loaded.position.ToString());
		Assert.Equal(new Vector3(270, 90, 0).ToString(), loaded.rotation.eulerAngles.ToString());
		// After loading, currentNum is 1.
		Assert.Equal(1, GameObject.Find("_BUILDSAVER").GetComponent<BuildSaver>().currentNum);
	}

	[Fact]
	public void Shop_sells_for_scores_and_refuses_when_too_few()
	{
		BuyRes shop = Example.shop;
		// The shop offers two Floors for 100 scores, and its icon is the catalogue sprite for
		// BFloor.
		Assert.Equal(new[] { "Floor", "100", "x2" }, new[] { shop.txtRes.text, shop.txtCost.text, shop.txtCount.text });
		Assert.Same(ItemsSetup.Instance.GetItemSprite(ItemType.BFloor), shop.imgRes.sprite);
		gc.scores = 99;
		// 99 scores are one short of 100, so nothing is bought.
		shop.BuyR();
		Assert.Equal(0, Held(ItemType.BFloor));
		gc.scores = 150;
		Assert.Contains("Buy Item = BFloor", Output(shop.BuyR));
		Assert.Equal(2, Held(ItemType.BFloor));
		// 150 - 100 leaves 50, shown on both score texts.
		Assert.Equal(new[] { "50", "50" }, new[] { gc.sc1.GetComponent<Text>().text, gc.sc2.GetComponent<Text>().text });
	}

	[Fact]
	public void Crafting_area_sets_the_recipe_list_while_the_player_is_in_it()
	{
		CraftArea area = Example.area;
		Assert.Equal(Color.red, area.GetComponent<Renderer>().material.color);
		// A collider added to a bot instead of the player leaves the recipe list at Main.
		area.gameObject.SendMessage("OnTriggerEnter", Bot(0).gameObject.AddComponent<Collider>());
		Assert.Equal(RecipeList.Main, pd.recList);
		area.gameObject.SendMessage("OnTriggerEnter", body);
		Assert.Equal(RecipeList.Campfire, pd.recList);
		area.gameObject.SendMessage("OnTriggerExit", body);
		Assert.Equal(RecipeList.Main, pd.recList);
	}

	[Fact]
	public void Item_catalogue_keeps_the_first_entry_of_a_type()
	{
		ItemsSetup items = ItemsSetup.Instance;
		// A second Meat entry named Raw meat is appended. The lookup still returns the first
		// entry's name.
		items.others = items.others.Append(new ItemStats { type = ItemType.Meat, itemName = "Raw meat" }).ToArray();
		Assert.Equal("Meat", items.itemsDictionary[ItemType.Meat].itemName);
		Assert.Same(items.others[1].inventoryItemSprite, items.GetItemSprite(ItemType.BFloor));
	}

	[Fact]
	public void Recipes_window_lists_and_greys_recipes_each_time_it_opens()
	{
		RecipesWindow window = Example.window;
		gc.LootTheItem(ItemType.AnimalSkin);
		gc.LootTheItem(ItemType.AnimalSkin);
		window.gameObject.SetActive(true);
		// With two skins, Wall is shown white and Bed gray, and the first recipe is selected by
		// default.
		Assert.Equal(new[] { "Wall", "Bed" }, window.recipeItems.Select(r => r.text.text));
		Assert.Equal(new[] { Color.white, Color.gray }, window.recipeItems.Select(r => r.button.colors.normalColor));
		Assert.Same(window.recipeItems[0].craftingRecipe, window.selectedRecipe);
		window.recipeItems[1].ItemClick();
		Assert.Same(ItemsSetup.Instance.recipes[1], window.selectedRecipe);
		// After one skin is used up and the window is reopened, the list is rebuilt to two
		// entries, not four, and Wall turns gray with a single skin.
		gc.ConsumeItem(ItemType.AnimalSkin);
		window.gameObject.SetActive(false);
		window.gameObject.SetActive(true);
		Assert.Equal(2, window.recipesGridTrf.GetComponentsInChildren<RecipeItem>().Length);
		Assert.Equal(Color.gray, window.recipeItems[0].button.colors.normalColor);
	}

	/// <summary>
	/// Calls Start(true) itself because one test checks several missions. Each goal must fail for
	/// 60 frames and then win within 60 frames: the win screen shows, the joystick hides and time
	/// stops.
	/// </summary>
	static void Mission(Action<PlayerController> short_of_goal, Action<PlayerController> goal)
	{
		Start(true);
		short_of_goal(pc);
		Engine.Frames(60);
		Assert.False(gc.ScreenWin.activeSelf);
		goal(pc);
		Engine.Frames(60);
		Assert.True(gc.ScreenWin.activeSelf);
		Assert.False(gc.joystick.activeSelf);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void Missions_are_won_only_when_their_goal_is_met()
	{
		// Two kills do not win but three do. A target at z 2.1 does not count as reached but z 2
		// does. A timer of 2 wins only after more frames pass, with nothing else changed.
		Mission(p => p.mission_Kills = 2, p => p.mission_Kills = 3);
		Mission(p => { p.missionFlag_Kills = false; p.missionFlag_Distance = true; p.mission_Target = new Vector3(0, 0, 2.1f); }, p => p.mission_Target = new Vector3(0, 0, 2));
		Mission(p => { p.missionFlag_Kills = false; p.missionFlag_Timer = true; p.mission_Timer = 2; }, p => { });
	}

	[Fact]
	public void Player_dies_once_when_health_reaches_zero()
	{
		gc.scores = 650;
		pc.GetHit(30);
		Assert.True(pc.getHitSound.isPlaying);
		// 100 - 30 = 70, and healing 50 stops at 100 instead of reaching 120.
		Assert.Equal(70, pd.health);
		pd.ChangeHealth(50);
		Assert.Equal(100, pd.health);
		Assert.Contains("YOU DIE!", Output(() => pc.GetHit(500)));
		// A hit of 500 leaves health at 0, logs the death, plays sndDie and shows the lose screen
		// with time stopped.
		Assert.Equal(0, pd.health);
		Assert.Equal("1100", gc.textToNewLife.text);
		Assert.True(GameObject.Find("sndDie").GetComponent<AudioSource>().isPlaying);
		Assert.True(gc.ScreenLose.activeSelf && !gc.joystick.activeSelf && Time.timeScale == 0);
		// A hit after death does not log a second death.
		Assert.DoesNotContain("YOU DIE!", Output(() => pc.GetHit(10)));
		pc.HideGameGUI();
		// After HideGameGUI, no active object named Game is left.
		Assert.Null(GameObject.Find("Game"));
	}

	[Fact]
	public void Ammo_texts_fill_shortly_after_start_and_the_current_one_on_update()
	{
		// The ammo texts are still unset on the first frame and filled within 20 frames.
		Assert.Null(pc.wtxt[0].text);
		Engine.Frames(20);
		Assert.Equal(new[] { "7/21", "30/60" }, pc.wtxt.Select(t => t.text));
		WeaponController weapons = Example.player.GetComponent<WeaponController>();
		weapons.currentWeaponId = 1;
		weapons.weapons[1].bulletsInMag = 29;
		// UpdateWGUI rewrites the text of the current weapon only, here index 1.
		pc.UpdateWGUI();
		Assert.Equal("29/60", pc.wtxt[1].text);
	}

	[Fact]
	public void Trees_are_replaced_by_the_prefab_when_asked()
	{
		ChangeObjectToPrefab trees = Example.trees;
		Engine.Frames(2);
		Assert.Equal(3, trees.GetComponentsInChildren<Tree>().Length);
		trees.doIt = true;
		Engine.Frames(1);
		// Skip(1) drops the root's own Transform, which GetComponentsInChildren includes first.
		Transform[] now = trees.GetComponentsInChildren<Transform>().Skip(1).ToArray();
		Assert.Empty(trees.GetComponentsInChildren<Tree>());
		Assert.Equal(new[] { "PineTree", "PineTree", "PineTree" }, now.Select(t => t.name));
		// The three replacements are PineTree objects at x positions 0, 5 and 10, and doIt is
		// reset to false after one frame.
		Assert.Equal(new[] { 0f, 5f, 10f }, now.Select(t => t.position.x));
		Assert.False(trees.doIt);
	}
}

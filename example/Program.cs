// The start. Unity would load the game's scripts from its scene; scenes are not written, so this
// builds one scene in code that holds every script of src/, wired as the scene would, then takes
// the player's actions from standard input, one a line, and prints the result of each.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.CrossPlatformInput;

public static class Example
{
	public static GameObject player;
	public static Boat boat;
	public static Creator creator;
	public static BuyRes shop;
	public static CraftArea area;
	public static RecipesWindow window;
	public static ChangeObjectToPrefab trees;

	static GameObject Make(string name, Transform parent = null, float x = 0, float z = 0)
	{
		GameObject g = new GameObject(name);
		g.transform.SetParent(parent, false);
		g.transform.localPosition = new Vector3(x, 0, z);
		return g;
	}

	static T Add<T>(string name, Transform parent = null, float x = 0, float z = 0) where T : Component
	{
		return Make(name, parent, x, z).AddComponent<T>();
	}

	static ItemStats Item(ItemType type, string name)
	{
		return new ItemStats { type = type, itemName = name, inventoryItemSprite = new Sprite() };
	}

	static CraftingRecipe Recipe(ItemType result, ItemType ingredient, int count)
	{
		return new CraftingRecipe { result = result, ingredients = new[] { new InventoryItem { type = ingredient, count = count } } };
	}

	public static void Load()
	{
		Engine.LoadScene(Build);
	}

	static void Build()
	{
		player = Make("FPSController");
		player.tag = "Player";
		PlayerController pc = player.AddComponent<PlayerController>();
		player.AddComponent<WeaponController>().weapons = new[] {
			new Weapon { bulletsInMag = 7, bulletsMag = 3, bulletsMagSize = 7 },
			new Weapon { bulletsInMag = 30, bulletsMag = 2, bulletsMagSize = 30 } };
		player.AddComponent<Rigidbody>();
		player.AddComponent<FirstPersonController>();
		player.AddComponent<Collider>();
		pc.getHitSound = player.AddComponent<AudioSource>();
		pc.missionFlag_Kills = true;
		pc.missionFlag_KillsNeed = 3;
		Add<Camera>("MainCamera", player.transform).tag = "MainCamera";

		Transform game = Make("Game").transform;
		pc.wtxt = new[] { Add<Text>("Ammo1", game), Add<Text>("Ammo2", game) };
		Add<BoatBtn>("BOATBTN", game).transform.localScale = new Vector3(0, 0, 0);
		Add<AudioSource>("sndDie");
		Add<TestScript>("GBNFlurry");
		Add<BuildSaver>("_BUILDSAVER").builds = Enumerable.Range(0, 10).Select(i => new Build()).ToArray();

		GameObject controller = Make("GameController");
		GameController gc = controller.AddComponent<GameController>();
		pc.playerData = controller.AddComponent<PlayerData>();
		controller.AddComponent<InventoryBackpack>();
		ItemsSetup items = controller.AddComponent<ItemsSetup>();
		items.weapons = new ItemStats[0];
		items.foods = new[] { new FoodStats { type = ItemType.Meat, itemName = "Meat" } };
		items.others = new[] { Item(ItemType.AnimalSkin, "Animal skin"), Item(ItemType.BFloor, "Floor"), Item(ItemType.BWall, "Wall"), Item(ItemType.BBed, "Bed") };
		items.recipes = new[] { Recipe(ItemType.BWall, ItemType.AnimalSkin, 2), Recipe(ItemType.BBed, ItemType.Meat, 1) };
		gc.joystick = Make("JOY", game);
		gc.sc1 = Add<ScoreText>("Scores", game);
		gc.sc2 = Add<ScoreText>("ShopScores");
		gc.textToNewLife = Add<Text>("ToNewLife");
		gc.btnCreator = Make("CreateBtn", game);
		gc.ScreenWin = Make("ScreenWin");
		gc.ScreenLose = Make("ScreenLose");
		gc.ScreenWin.SetActive(false);
		gc.ScreenLose.SetActive(false);

		GameObject deer = Engine.Prefab("Deer");
		deer.tag = "Animal";
		deer.AddComponent<Animator>();
		deer.AddComponent<Rigidbody>();
		AnimalBotController bot = deer.AddComponent<AnimalBotController>();
		bot.attackingPlace = Make("Mouth", deer.transform, 0, 1);
		bot.damage = 10;
		BotHPBar bar = Add<BotHPBar>("HPBar", deer.transform);
		bar.redBar = Add<Renderer>("Red", bar.transform).transform;
		bar.whiteBar = Make("White", bar.transform).transform;
		Add<SpawnAnimalBot>("SpawnPoint", null, 10, 10).prefab = deer;

		boat = Add<Boat>("Boat", null, 0, -20);
		boat.gameObject.AddComponent<Rigidbody>();
		boat.speed = 10;
		boat.speedRot = 5;

		creator = Add<Creator>("Creator");
		creator.plrtr = player.transform;
		creator.target = Make("Target", player.transform, 0, 3).transform;
		creator.objtype = -1;

		shop = Add<BuyRes>("ShopOffer");
		shop.gc = gc;
		shop.imgRes = Add<Image>("Picture", shop.transform);
		shop.txtRes = Add<Text>("Name", shop.transform);
		shop.txtCount = Add<Text>("Count", shop.transform);
		shop.txtCost = Add<Text>("Cost", shop.transform);
		shop.itemt = ItemType.BFloor;
		shop.count = 2;
		shop.cost = 100;
		shop.txt = "Floor";
		shop.sp = items.others[1].inventoryItemSprite;

		area = Add<CraftArea>("Campfire", null, -10, 0);
		area.gameObject.AddComponent<Renderer>();
		area.recList = RecipeList.Campfire;

		GameObject recipeItem = Engine.Prefab("RecipeItem");
		RecipeItem entry = recipeItem.AddComponent<RecipeItem>();
		entry.button = recipeItem.AddComponent<Button>();
		entry.text = Add<Text>("Text", recipeItem.transform);
		window = Add<RecipesWindow>("RecipesWindow", game);
		window.recipeItemPrefab = recipeItem;
		window.recipesGridTrf = Make("Grid", window.transform).transform;
		window.gameObject.SetActive(false);

		trees = Add<ChangeObjectToPrefab>("Trees", null, 0, 30);
		trees.prefab = Engine.Prefab("PineTree");
		for (int i = 0; i < 3; i++) Add<Tree>("Tree", trees.transform, i * 5, 0);
	}

	static void Main()
	{
		Load();
		Engine.Frames(1);
		System.Console.WriteLine(Do("show"));
		string line;
		while ((line = System.Console.ReadLine()) != null)
		{
			try
			{
				System.Console.WriteLine(Do(line));
			}
			catch (System.Exception e)
			{
				System.Console.WriteLine("error: " + e.Message);
			}
		}
	}

	static string Backpack()
	{
		return "backpack: " + string.Join(" ", InventoryBackpack.Instance.itemsDictionary.Values.Select(i => i.type + " x" + i.count));
	}

	public static string Do(string line)
	{
		string[] a = line.Split(' ');
		GameController gc = GameController.Instance;
		Collider body = player.GetComponent<Collider>();
		switch (a[0])
		{
			case "frames":
				Engine.Frames(int.Parse(a[1]));
				return Do("show");
			case "hit":
				AnimalBotController bot = SpawnAnimalBot.Bots.Where(b => b).Select(b => b.GetComponent<AnimalBotController>()).Where(b => b.isAlive)
					.OrderBy(b => Vector3.Distance(b.transform.position, player.transform.position)).First();
				bot.GetHit(int.Parse(a[1]));
				Engine.Frames(1);
				return bot.name + " health " + bot.healthCurrent + (bot.isAlive ? "" : ", killed") + "; scores " + gc.scores;
			case "buy":
				shop.BuyR();
				return "scores " + gc.scores + ", " + Backpack();
			case "board":
				boat.gameObject.SendMessage("OnTriggerEnter", body);
				return "in boat: " + boat.inBoat;
			case "steer":
				CrossPlatformInputManager.SetAxis("Vertical", float.Parse(a[1]));
				CrossPlatformInputManager.SetAxis("Horizontal", float.Parse(a[2]));
				return "joystick at " + a[1] + " " + a[2];
			case "unboard":
				GameObject.Find("BOATBTN").GetComponent<BoatBtn>().SkipBoat();
				return "in boat: " + boat.inBoat;
			case "build":
				ItemType type = (ItemType)System.Enum.Parse(typeof(ItemType), a[1]);
				if (!InventoryBackpack.Instance.itemsDictionary.ContainsKey(type)) return "no " + type + " in the " + Backpack();
				creator.objtype = type - ItemType.BFloor;
				creator.obj = (GameObject)Object.Instantiate(Resources.Load(a[1]));
				gc.btnCreator.transform.localScale = new Vector3(1, 1, 1);
				Engine.Frames(2);
				return "preview at " + creator.transform.position;
			case "place":
				creator.CreateObj();
				return "placed " + creator.obj.name + " at " + creator.obj.transform.position + ", " + Backpack();
			case "save":
				GameObject.Find("_BUILDSAVER").GetComponent<BuildSaver>().SaveAllBuilds();
				return "saved to " + PlayerPrefs.path;
			case "area":
				area.gameObject.SendMessage(a[1] == "in" ? "OnTriggerEnter" : "OnTriggerExit", body);
				return "recipe list: " + gc.playerData.recList;
			case "recipes":
				window.gameObject.SetActive(false);
				window.gameObject.SetActive(true);
				return string.Join(", ", window.recipeItems.Select(r => r.text.text + (r.button.colors.normalColor.Equals(window.activeColor) ? "" : " (greyed)")))
					+ "; selected: " + window.selectedRecipe.result;
			case "goto":
				player.transform.position = new Vector3(float.Parse(a[1]), 0, float.Parse(a[2]));
				Engine.Frames(5);
				return Do("show");
			case "trees":
				trees.doIt = true;
				Engine.Frames(1);
				return string.Join(", ", trees.GetComponentsInChildren<Transform>().Skip(1).Select(t => t.name + " " + t.position));
			case "show":
				return "player " + player.transform.position + " health " + gc.playerData.health + ", scores " + gc.scores + ", XP " + gc.playerData.XP
					+ ", animals " + SpawnAnimalBot.Bots.Count + ", boat " + boat.transform.position + ", " + Backpack()
					+ (gc.ScreenWin.activeSelf ? ", YOU WIN" : "") + (gc.ScreenLose.activeSelf ? ", YOU LOSE" : "");
		}
		return "commands: frames N, hit N, buy, board, steer V H, unboard, build TYPE, place, save, area in|out, recipes, goto X Z, trees, show";
	}
}

public enum GameState
{
	None,
	Pause
}

// In this order: the animator's Speed is (int)state / 2.
public enum BotState
{
	Idle,
	Walk,
	Run,
	Attack,
	Death
}

// PlayerData.counterKilled is indexed by it.
public enum BotType
{
	Animal,
	Fish
}

public enum BotAggressiveness
{
	Calm,
	Aggressive,
	Weak,
	Flee
}

// None first: an empty build slot holds None. A building's name is its prefab's in Resources.
public enum ItemType
{
	None,
	Meat,
	AnimalSkin,
	BFloor,
	BWall,
	BWallWW,
	BWallWD,
	BStair,
	BTable,
	BTableM,
	BTableS,
	BBed,
	BBox,
	BRoof
}

public enum RecipeList
{
	Main,
	Campfire
}

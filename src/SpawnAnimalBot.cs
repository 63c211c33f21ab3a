using System.Collections.Generic;
using UnityEngine;

public class SpawnAnimalBot : MonoBehaviour {

	// Every animal spawned, and this point's own.
	public static List<GameObject> Bots = new List<GameObject>();
	public List<GameObject> bots = new List<GameObject>();

	public GameObject prefab;
	public int count = 3;

	void Start () {
		for (int i = 0; i < count; i++)
		{
			GameObject bot = Instantiate(prefab, transform.position, transform.rotation);
			// Named as the prefab: AnimalBotController knows a fish by its name.
			bot.name = prefab.name;
			bot.GetComponent<AnimalBotController>().parentSpawnPoint = this;
			bots.Add(bot);
			Bots.Add(bot);
		}
	}
}

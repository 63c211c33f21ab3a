/*
 * Keeps a fixed-size ring of placed buildings (type, position and Euler rotation) and saves it
 * through PlayerPrefs. Creator reports each placement to AddBuild. SaveAllBuilds writes every slot
 * whose type is not None under keys made of bd, the slot index and a field letter. Ten frames
 * after start, Update reloads the saved slots by instantiating the Resources prefab named after
 * each stored item type.
 */
using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
public class Build
{
	public ItemType it;
	public float x;
	public float y;
	public float z;
	/// <summary>
	/// a, b and c hold the Euler angles about x, y and z.
	/// </summary>
	public float a;
	public float b;
	public float c;
}

public class BuildSaver : MonoBehaviour {

	public Build[] builds;
	public int currentNum;
	int framesWaited;
	GameObject g;

	public void AddBuild(ItemType it, Transform tr)
	{
		// The index advances before the write, so from 0 the first build lands in slot 1. With 5
		// slots, index 4 wraps to 0 and overwrites that slot.
		currentNum++;
		if(currentNum >= builds.Length)
		{
			currentNum = 0;
		}
		builds[currentNum].it = it;
		builds[currentNum].x = tr.position.x;
		builds[currentNum].y = tr.position.y;
		builds[currentNum].z = tr.position.z;
		builds[currentNum].a = tr.rotation.eulerAngles.x;
		builds[currentNum].b = tr.rotation.eulerAngles.y;
		builds[currentNum].c = tr.rotation.eulerAngles.z;
	}

	public void SaveAllBuilds()
	{
		Debug.Log("START SAVE ALL BUILDINGS");
		for(int i = 0; i < builds.Length; i++)
		{
			if(builds[i].it != ItemType.None)
			{
				PlayerPrefs.SetString("bd" + i + "t", builds[i].it.ToString());
				PlayerPrefs.SetFloat("bd" + i + "x", builds[i].x);
				PlayerPrefs.SetFloat("bd" + i + "y", builds[i].y);
				PlayerPrefs.SetFloat("bd" + i + "z", builds[i].z);
				PlayerPrefs.SetFloat("bd" + i + "a", builds[i].a);
				PlayerPrefs.SetFloat("bd" + i + "b", builds[i].b);
				PlayerPrefs.SetFloat("bd" + i + "c", builds[i].c);
			}

		}
		PlayerPrefs.SetInt("currentNum", currentNum);
		Debug.Log("SAVE ALL BUILDINGS");
	}

	public void LoadAllBuilds()
	{
		if(PlayerPrefs.HasKey("currentNum"))
		{
			currentNum = PlayerPrefs.GetInt("currentNum");
		}
		else
		{
			currentNum = 0;
		}

		for(int i = 0; i < builds.Length; i++)
		{
			if(PlayerPrefs.HasKey("bd" + i + "t"))
			{
				// Resources.Load takes the enum name, so every ItemType saved here needs a prefab
				// of exactly that name under a Resources folder.
				Instantiate(Resources.Load(PlayerPrefs.GetString("bd" + i + "t")), new Vector3(PlayerPrefs.GetFloat("bd" + i + "x"), PlayerPrefs.GetFloat("bd" + i + "y"), PlayerPrefs.GetFloat("bd" + i + "z")), Quaternion.Euler(PlayerPrefs.GetFloat("bd" + i + "a"), PlayerPrefs.GetFloat("bd" + i + "b"), PlayerPrefs.GetFloat("bd" + i + "c")));
			}
		}
	}

	void Update()
	{
		if(framesWaited < 10)
		{
			framesWaited++;
		}
		else if(framesWaited == 10)
		{
			// Jumping to 20 makes the load run only once.
			framesWaited = 20;
			LoadAllBuilds();
		}

	}
}

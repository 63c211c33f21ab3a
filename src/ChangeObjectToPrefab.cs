/*
 * Editor tool that replaces a set of transforms with instances of prefab, parented to this object
 * and named after the prefab. With no list given, Start collects the transforms of all child Tree
 * components. Setting doIt runs one replacement pass in Update, which also runs in edit mode, and
 * then clears the flag.
 */
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
public class ChangeObjectToPrefab : MonoBehaviour {

	public Transform[] objects;
	public Object prefab;
	public bool doIt = false;


	// Use this for initialization
	void Start () {
		if (objects == null || objects.Length == 0)
		{
			objects = GetComponentsInChildren<Tree>().Select(ob => ob.GetComponent<Transform>()).ToArray();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (doIt == true)
		{
			for (int i = 0; i < objects.Length; i++)
			{
				Transform TR = objects[i];
				GameObject GO = Instantiate(prefab, TR.position, TR.rotation) as GameObject;
				GO.name = prefab.name;
				GO.transform.parent = transform;
				// DestroyImmediate is used because Destroy is not allowed in edit mode. The array
				// slot now points at the new instance, so another pass would replace the
				// replacements.
				DestroyImmediate(objects[i].gameObject);
				objects[i] = GO.transform;
			}
			doIt = false;
		}
	}
}

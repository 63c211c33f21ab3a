/*
 * Positions a build preview and places the chosen building. Each frame Update snaps the preview's
 * yaw to the player's heading in 45-degree steps and its position to a grid around target, then
 * sizes it for objtype; -1 hides it with zero scale. CreateObj moves the assigned obj to the
 * preview spot with a per-type rotation and height offset and consumes one matching item. It then
 * records the placement with the BuildSaver on _BUILDSAVER and hides the preview and creator
 * button by going back to objtype -1.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class Creator : MonoBehaviour {

	/// <summary>
	/// Base grid unit copied from GameController. Walls, floors and stairs snap at twice this;
	/// furniture and roofs snap at the unit itself.
	/// </summary>
	float fbGridSize;

	public int objtype;
	public GameObject obj;
	public Transform plrtr;
	public Transform target;
	private GameController gc;

	float gridStep;
	float angleStep;
	ItemType itemType;
	void Awake () {
		// Starts hidden, along with the creator button, until objtype is set.
		transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
		gc = GameObject.Find("GameController").GetComponent<GameController>();
		gc.btnCreator.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
		fbGridSize = gc.fbGridSize;
		gridStep = fbGridSize * 2;
		angleStep = 45.0f;
	}
	
	// Update is called once per frame
	void Update () {
		// A heading of 100° gives 100/45 = 2.22, which rounds to 2, so the preview faces 90°.
		transform.rotation = Quaternion.Euler(
			0.0f, 
			Mathf.Round(plrtr.rotation.eulerAngles.y / angleStep) * angleStep,
			0.0f
			);
		// With fbGridSize 1 and gridStep 2, x = 3.4 becomes round(1.7) * 2 = 4. The step used is
		// the one from the previous frame, because the branches below change it afterward.
		transform.position = new Vector3(
			Mathf.Round(target.position.x / gridStep) * gridStep,
			Mathf.Round(target.position.y / gridStep) * gridStep,
			Mathf.Round(target.position.z / gridStep) * gridStep
			);

		// Each branch sets the preview's scale and grid step; an unlisted value keeps both as they
		// were.
		if(objtype == 0)
		{
			transform.localScale = new Vector3(2.72f, 2.72f, 2.72f);
			gridStep = fbGridSize * 2;
		}
		else if(objtype == 1)
		{
			transform.localScale = new Vector3(2.72f, 2.72f, 0.272f);
			gridStep = fbGridSize * 2;
		}
		else if(objtype == 2)
		{
			transform.localScale = new Vector3(2.72f, 2.72f, 0.272f);
			gridStep = fbGridSize * 2;
		}
		else if(objtype == 3)
		{
			transform.localScale = new Vector3(2.72f, 2.72f, 0.272f);
			gridStep = fbGridSize * 2;
		}
		else if(objtype == 4)
		{
			transform.localScale = new Vector3(0.5f, 2.6f, 2.7f);
			gridStep = fbGridSize * 2;
		}
		else if(objtype == 5)
		{
			transform.localScale = new Vector3(0.9f, 1.1f, 1.4f);
			gridStep = fbGridSize ;
		}
		else if(objtype == 6)
		{
			transform.localScale = new Vector3(1.0f, 1.2f, 1.0f);
			gridStep = fbGridSize ;
		}
		else if(objtype == 7)
		{
			transform.localScale = new Vector3(0.75f, 1.2f, 0.75f);
			gridStep = fbGridSize;
		}
		else if(objtype == 8)
		{
			transform.localScale = new Vector3(1.5f, 0.7f, 2.2f);
			gridStep = fbGridSize;
		}
		else if(objtype == 9)
		{
			transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
			gridStep = fbGridSize;
		}
		else if(objtype == 10)
		{
			transform.localScale = new Vector3(2.72f, 0.272f, 2.72f);
			// The roof preview is lifted one unit after snapping.
			transform.position += new Vector3(0.0f, 1.0f, 0.0f);
			gridStep = fbGridSize;
		}
		else if(objtype == -1)
		{
			transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
			gridStep = fbGridSize;
		}
	}
	
	public void CreateObj()
	{
		// The x of 270 and the extra 90 on yaw orient the placed model; stairs replace this below
		// with no x tilt. obj itself is moved and no copy is made.
		obj.transform.rotation = Quaternion.Euler(
			270.0f, 
			Mathf.Round(plrtr.rotation.eulerAngles.y / angleStep) * angleStep + 90.0f,
			0.0f
		);
		obj.transform.position = transform.position;
		transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);

		// Each type consumes one item of the matching ItemType, and some add a height offset.
		// itemType is a field, so for -1 or an unlisted objtype it keeps its previous value when
		// passed to BuildSaver.
		if(objtype == 0)
		{
			itemType = ItemType.BFloor;
			gc.GetComponent<GameController>().ConsumeItem(ItemType.BFloor);
		}
		else if(objtype == 1)
		{
			itemType = ItemType.BWall;
			gc.GetComponent<GameController>().ConsumeItem(ItemType.BWall);
		}
		else if(objtype == 2)
		{
			itemType = ItemType.BWallWW;
			gc.GetComponent<GameController>().ConsumeItem(ItemType.BWallWW);
		}
		else if(objtype == 3)
		{
			itemType = ItemType.BWallWD;
			gc.GetComponent<GameController>().ConsumeItem(ItemType.BWallWD);
		}
		else if(objtype == 4)
		{
			itemType = ItemType.BStair;
			obj.transform.position += new Vector3(0.0f, 0.2f, 0.0f);
			gc.GetComponent<GameController>().ConsumeItem(ItemType.BStair);
			obj.transform.rotation = Quaternion.Euler(
				0.0f, 
				Mathf.Round(plrtr.rotation.eulerAngles.y / angleStep) * angleStep + 90.0f,
				0.0f
			);
		}
		else if(objtype == 5)
		{
			itemType = ItemType.BTable;
			obj.transform.position += new Vector3(0.0f, 0.5f, 0.0f);
			gc.GetComponent<GameController>().ConsumeItem(ItemType.BTable);
		}
		else if(objtype == 6)
		{
			itemType = ItemType.BTableM;
			obj.transform.position += new Vector3(0.0f, 1.0f, 0.0f);
			gc.GetComponent<GameController>().ConsumeItem(ItemType.BTableM);
		}
		else if(objtype == 7)
		{
			itemType = ItemType.BTableS;
			obj.transform.position += new Vector3(0.0f, 0.5f, 0.0f);
			gc.GetComponent<GameController>().ConsumeItem(ItemType.BTableS);
		}
		else if(objtype == 8)
		{
			itemType = ItemType.BBed;
			gc.GetComponent<GameController>().ConsumeItem(ItemType.BBed);
		}
		else if(objtype == 9)
		{
			itemType = ItemType.BBox;
			gc.GetComponent<GameController>().ConsumeItem(ItemType.BBox);
		}
		else if(objtype == 10)
		{
			itemType = ItemType.BRoof;
			gc.GetComponent<GameController>().ConsumeItem(ItemType.BRoof);
		}
		else if(objtype == -1)
		{
			
		}
		// Records the final position and rotation, offsets included, in the ring buffer.
		GameObject.Find("_BUILDSAVER").GetComponent<BuildSaver>().AddBuild(itemType, obj.transform);
		gc.btnCreator.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
		// Back to -1, so the next Update hides the preview until a new type is chosen.
		objtype = -1;
	}
}

using UnityEngine;
using Random = UnityEngine.Random;

public class Creator : MonoBehaviour {

	float fbGridSize;

	public int objtype;
	public GameObject obj;
	public Transform plrtr;
	public Transform target;
	private GameController gc;

	float tk;
	float tkr;
	ItemType itt;
	void Awake () {
		transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
		gc = GameObject.Find("GameController").GetComponent<GameController>();
		gc.btnCreator.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
		fbGridSize = gc.fbGridSize;
		tk = fbGridSize * 2;
		tkr = 45.0f;
	}
	
	// Update is called once per frame
	void Update () {
		transform.rotation = Quaternion.Euler(
			0.0f, 
			Mathf.Round(plrtr.rotation.eulerAngles.y / tkr) * tkr,
			0.0f
			);
		transform.position = new Vector3(
			Mathf.Round(target.position.x / tk) * tk,
			Mathf.Round(target.position.y / tk) * tk,
			Mathf.Round(target.position.z / tk) * tk
			);

		if(objtype == 0)
		{
			transform.localScale = new Vector3(2.72f, 2.72f, 2.72f);
			tk = fbGridSize * 2;
		}
		else if(objtype == 1)
		{
			transform.localScale = new Vector3(2.72f, 2.72f, 0.272f);
			tk = fbGridSize * 2;
		}
		else if(objtype == 2)
		{
			transform.localScale = new Vector3(2.72f, 2.72f, 0.272f);
			tk = fbGridSize * 2;
		}
		else if(objtype == 3)
		{
			transform.localScale = new Vector3(2.72f, 2.72f, 0.272f);
			tk = fbGridSize * 2;
		}
		else if(objtype == 4)
		{
			transform.localScale = new Vector3(0.5f, 2.6f, 2.7f);
			tk = fbGridSize * 2;
		}
		else if(objtype == 5)
		{
			transform.localScale = new Vector3(0.9f, 1.1f, 1.4f);
			tk = fbGridSize ;
		}
		else if(objtype == 6)
		{
			transform.localScale = new Vector3(1.0f, 1.2f, 1.0f);
			tk = fbGridSize ;
		}
		else if(objtype == 7)
		{
			transform.localScale = new Vector3(0.75f, 1.2f, 0.75f);
			tk = fbGridSize;
		}
		else if(objtype == 8)
		{
			transform.localScale = new Vector3(1.5f, 0.7f, 2.2f);
			tk = fbGridSize;
		}
		else if(objtype == 9)
		{
			transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
			tk = fbGridSize;
		}
		else if(objtype == 10)
		{
			transform.localScale = new Vector3(2.72f, 0.272f, 2.72f);
			transform.position += new Vector3(0.0f, 1.0f, 0.0f);
			tk = fbGridSize;
		}
		else if(objtype == -1)
		{
			transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
			tk = fbGridSize;
		}
	}
	
	public void CreateObj()
	{
		obj.transform.rotation = Quaternion.Euler(
			270.0f, 
			Mathf.Round(plrtr.rotation.eulerAngles.y / tkr) * tkr + 90.0f,
			0.0f
		);
		obj.transform.position = transform.position;
		transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);

		if(objtype == 0)
		{
			itt = ItemType.BFloor;
			gc.GetComponent<GameController>().ConsumeItem(ItemType.BFloor);
		}
		else if(objtype == 1)
		{
			itt = ItemType.BWall;
			gc.GetComponent<GameController>().ConsumeItem(ItemType.BWall);
		}
		else if(objtype == 2)
		{
			itt = ItemType.BWallWW;
			gc.GetComponent<GameController>().ConsumeItem(ItemType.BWallWW);
		}
		else if(objtype == 3)
		{
			itt = ItemType.BWallWD;
			gc.GetComponent<GameController>().ConsumeItem(ItemType.BWallWD);
		}
		else if(objtype == 4)
		{
			itt = ItemType.BStair;
			obj.transform.position += new Vector3(0.0f, 0.2f, 0.0f);
			gc.GetComponent<GameController>().ConsumeItem(ItemType.BStair);
			obj.transform.rotation = Quaternion.Euler(
				0.0f, 
				Mathf.Round(plrtr.rotation.eulerAngles.y / tkr) * tkr + 90.0f,
				0.0f
			);
		}
		else if(objtype == 5)
		{
			itt = ItemType.BTable;
			obj.transform.position += new Vector3(0.0f, 0.5f, 0.0f);
			gc.GetComponent<GameController>().ConsumeItem(ItemType.BTable);
		}
		else if(objtype == 6)
		{
			itt = ItemType.BTableM;
			obj.transform.position += new Vector3(0.0f, 1.0f, 0.0f);
			gc.GetComponent<GameController>().ConsumeItem(ItemType.BTableM);
		}
		else if(objtype == 7)
		{
			itt = ItemType.BTableS;
			obj.transform.position += new Vector3(0.0f, 0.5f, 0.0f);
			gc.GetComponent<GameController>().ConsumeItem(ItemType.BTableS);
		}
		else if(objtype == 8)
		{
			itt = ItemType.BBed;
			gc.GetComponent<GameController>().ConsumeItem(ItemType.BBed);
		}
		else if(objtype == 9)
		{
			itt = ItemType.BBox;
			gc.GetComponent<GameController>().ConsumeItem(ItemType.BBox);
		}
		else if(objtype == 10)
		{
			itt = ItemType.BRoof;
			gc.GetComponent<GameController>().ConsumeItem(ItemType.BRoof);
		}
		else if(objtype == -1)
		{
			
		}
		GameObject.Find("_BUILDSAVER").GetComponent<BuildSaver>().AddBuild(itt, obj.transform);
		gc.btnCreator.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
		objtype = -1;
	}
}

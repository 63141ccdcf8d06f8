/*
 * Builds the quest list: Init_QuestLayer instantiates one QuestCellPrefab per QuestDataMng quest
 * under QuestLayerContent, stacked downward. Instance finds the scene's component lazily.
 */
using UnityEngine;

public class UI_QuestController : MonoBehaviour {
	
	 static UI_QuestController _instance = null;

	public static UI_QuestController Instance
	{
		get{
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(UI_QuestController)) as UI_QuestController;
				if(_instance == null)
				{
					Debug.LogError ("not UserMng Create");
				}
			}
			return _instance;
		}
	}
	
	public GameObject QuestLayerContent;
	public GameObject QuestCellPrefab;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Init_QuestLayer()
	{
		int i;
		int max_i = QuestDataMng.Instance.LstQuestdata.Count;
		for(i = 0;i<max_i;i++)
		{
			GameObject ObjQuestCell = GameObject.Instantiate(QuestCellPrefab, Vector3.zero,Quaternion.identity);
			ObjQuestCell.transform.parent = QuestLayerContent.transform;
			// Cells step 300 down from y=400, so index 0 sits at 400, 1 at 100 and 2 at -200.
			ObjQuestCell.transform.localPosition = new Vector3(360,  400- i*300,0);

		}

	}
}

/*
 * Singleton component that loads the QuestData table through CSVReader on Awake, keeping it as a
 * list of rows where each row is a string-keyed dictionary; Instance finds the scene object on
 * first access and returns null if none exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestDataMng : MonoBehaviour
{
	private static QuestDataMng _instance = null;

	public static QuestDataMng Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(QuestDataMng)) as QuestDataMng;

				if (_instance == null)
				{
					Debug.LogError("not UserMng Create");

					return null;
				}
			}
			return _instance;
		}
	}

	public int _exp;
	public List< Dictionary<string,object> > LstQuestdata;

	//*********************************//
	// 함수
	//*********************************//
	void Awake()
	{
		LstQuestdata = CSVReader.Read("QuestData");
	}
	// Use this for initialization
	void Start () 
	{
	}
}

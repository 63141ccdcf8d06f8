/*
 * Holds the rows read from the Adjst_Data CSV resource and maps a chapter and stage to the
 * AppEventToken column of one row. Rows are loaded in Awake, and GetAdjustToken reads them again
 * if the list is still null.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class AdjustDataMng : MonoBehaviour
{
    public List<Dictionary<string, object>> LstAdjustdata;

    static AdjustDataMng _instance = null;

    public static AdjustDataMng Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(AdjustDataMng)) as AdjustDataMng;
                if (_instance == null)
                {
                    Debug.LogError("not UserMng Create");
                }
            }
            return _instance;
        }
    }

    void Awake()
    {
        LstAdjustdata = CSVReader.Read("Adjst_Data");
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public string GetAdjustToken(int _nChapter, int _nStage)
    {
        if (LstAdjustdata == null)
        {
            LstAdjustdata = CSVReader.Read("Adjst_Data");
        }

        string strToken = string.Empty;

        // Rows go chapter by chapter, with nMaxStageNum rows each, and both inputs are 1-based:
        // with 20 stages per chapter, chapter 2 stage 3 gives 1*20+2 = row 22.
        int nIndex = (_nChapter - 1) * GameMng.Instance.nMaxStageNum + (_nStage - 1);

        strToken = LstAdjustdata[nIndex]["AppEventToken"].ToString();

        return strToken;
    }
}

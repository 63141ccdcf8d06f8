/*
 * Handles the same template-cloned page indicators as ChapterPageControl. Selecting a page also
 * reports it to MainUIMng and refreshes the skin board in the sibling "PageBlockSkinboardObj": its
 * block children, the set name, and an owned/max count. It needs a PageBlockSkinBoardControler on
 * the same object and those named children under the parent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PageControl : MonoBehaviour
{
    public MainUIMng mainUiMng;

    [SerializeField]
    private Toggle m_indicatorBase;
    private List<Toggle> m_indicators = new List<Toggle> ();

	void Awake()
    {
        // Hides the template so that only clones act as indicators.
        m_indicatorBase.gameObject.SetActive (false);
    }
	// Start is called before the first frame update
	void Start()
    {
	}

	// Update is called once per frame
	void Update()
    {
		
	}

	public void SetNumberOfPage(int number)
    {
        if (m_indicators.Count < number)
        {
            for(int i=m_indicators.Count; i<number; i++)
            {
                Toggle t = Instantiate (m_indicatorBase);
                t.gameObject.SetActive (true);
				t.transform.SetParent (m_indicatorBase.transform.parent);
                t.transform.localPosition = m_indicatorBase.transform.localPosition;
                t.isOn = false;
                m_indicators.Add (t);
            }
        }
        else if (m_indicators.Count > number)
        {
            // Removes from the end backward so that RemoveAt does not shift indices still to be
            // visited.
            for(int i=m_indicators.Count -1; i>=number; i--)
            {
                Destroy (m_indicators [i].gameObject);
                m_indicators.RemoveAt (i);
            }
        }
    }

    public void SetCurrentPage(int index)
    {
       // Each page stands for 20 stages, so page 2 needs 40 clears.
       int nPageStageNumbers = index * 20;
       int nChapterClearNum = UserMng.Instance.GetChapterClearCount(GameMng.Instance.nCurChapterNum);

       m_indicators[index].isOn = true;
       mainUiMng.setCurPage(index);


       // Page 0 is always treated as open. With 25 clears, page 1 (threshold 20) takes this
       // branch, and page 2 (threshold 40) goes to the else branch.
       if(nPageStageNumbers <= nChapterClearNum || index == 0)
       {

            if(index >= 0 && index <= m_indicators.Count-1)
            {
                // Five skin sets per chapter. For chapter 3, page 1, this gives (2*5)+1+1 = 12.
                int nSkinNum = ((GameMng.Instance.nCurChapterNum-1) * 5) + index + 1;
                // 설정 보드 스킨 번호 텍스트 세팅
                Text BlockSkinBoardText = transform.parent.Find("PageBlockSkinboardObj").Find("SkinSetNameText").GetComponent<Text>();
                // The name lookup uses nSkinNum + 1. The other branch passes 0 instead.
                BlockSkinBoardText.text = GameMng.Instance.GetSkinNumByName(nSkinNum + 1);


                // 설정 보드 스킨 세팅
                PageBlockSkinBoardControler scriptPageBlockSkinBoard = GetComponent<PageBlockSkinBoardControler>();
                scriptPageBlockSkinBoard.SetPageBlockSkinBoard(nSkinNum);

                // The count is read after SetPageBlockSkinBoard has run. The label reads as
                // "active/nMaxBlockCnt".
                int childCount = GameMng.Instance.GetChildActiveCnt(transform.parent.Find("PageBlockSkinboardObj").Find("BlockSkinObj"));
                string nChildActiveCount = childCount.ToString() + "/" + GameMng.Instance.nMaxBlockCnt.ToString();

                // 획득 현황 수치 세팅
                Text BlockSkinCountText = transform.parent.Find("PageBlockSkinboardObj").Find("SkinSetNumText").GetComponent<Text>();
                BlockSkinCountText.text =  nChildActiveCount;
            }
       }
       else
       {
            // Same skin number formula as the open branch. Only the name text differs.
            int nSkinNum = ((GameMng.Instance.nCurChapterNum-1) * 5) + index + 1;

            // 설정 보드 스킨 세팅
            PageBlockSkinBoardControler scriptPageBlockSkinBoard = GetComponent<PageBlockSkinBoardControler>();
            scriptPageBlockSkinBoard.SetPageBlockSkinBoard(nSkinNum);

            // 설정 보드 스킨 번호 텍스트 세팅
            Text BlockSkinBoardText = transform.parent.Find("PageBlockSkinboardObj").Find("SkinSetNameText").GetComponent<Text>();
            BlockSkinBoardText.text =  GameMng.Instance.GetSkinNumByName(0);

            int childCount = GameMng.Instance.GetChildActiveCnt(transform.parent.Find("PageBlockSkinboardObj").Find("BlockSkinObj"));
            string nChildActiveCount = childCount.ToString() + "/" + GameMng.Instance.nMaxBlockCnt.ToString();

            // 획득 현황 수치 세팅
            Text BlockSkinCountText = transform.parent.Find("PageBlockSkinboardObj").Find("SkinSetNumText").GetComponent<Text>();
            BlockSkinCountText.text =  nChildActiveCount;
       }
    }
}

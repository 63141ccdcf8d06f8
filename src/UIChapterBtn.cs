/*
 * Refreshes a chapter button's progress fill and "n / 100" label. Chapters 8, 9 and 12 are also
 * unlocked once the total clear count reaches their threshold in GameMng. Unlocking shows this
 * object, hides the sibling "ChapterLockInfo", makes the parent Button interactable, and raises
 * the alpha of its normal and highlighted colours.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIChapterBtn : MonoBehaviour
{
    public int m_nChapter = 0;
    public Image imgProgress;

    public Text textStageClearInfo;
    
    
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void RefProgress()
    {
        // Only these three chapters have unlock handling here. For any other chapter, only the
        // progress is refreshed.
        if(m_nChapter == 8)
        {
            // Nothing here locks the chapter again if the count is below the threshold.
            if(UserMng.Instance.GetAllClearCount() >= GameMng.Instance.nDoubleOpenCnt)
            {
                gameObject.SetActive(true);
                transform.parent.Find("ChapterLockInfo").gameObject.SetActive(false);
                UnityEngine.UI.Button tempChapterBtn = transform.parent.GetComponent<UnityEngine.UI.Button>();
                tempChapterBtn.interactable = true;
                ColorBlock tempColorBlock = tempChapterBtn.colors;
                Color tempColor = tempColorBlock.normalColor;
                // Only the normal and highlighted colours get the new alpha. The pressed and
                // disabled colours keep theirs.
                tempColor.a = 255;

                tempColorBlock.normalColor = tempColor;
                tempColorBlock.highlightedColor = tempColor;            
                tempChapterBtn.colors = tempColorBlock;
            }
        }
        else if(m_nChapter == 9)
        {
            if(UserMng.Instance.GetAllClearCount() >= GameMng.Instance.nFakeOpenCnt)
            {
                gameObject.SetActive(true);
                transform.parent.Find("ChapterLockInfo").gameObject.SetActive(false);
                UnityEngine.UI.Button tempChapterBtn = transform.parent.GetComponent<UnityEngine.UI.Button>();
                tempChapterBtn.interactable = true;
                ColorBlock tempColorBlock = tempChapterBtn.colors;
                Color tempColor = tempColorBlock.normalColor;

                tempColor.a = 255;
                tempColorBlock.normalColor = tempColor;
                tempColorBlock.highlightedColor = tempColor;            
                tempChapterBtn.colors = tempColorBlock;
            }
        }
        else if(m_nChapter == 12)
        {
            if(UserMng.Instance.GetAllClearCount() >= GameMng.Instance.nUnseenOpenCnt)
            {
                gameObject.SetActive(true);
                transform.parent.Find("ChapterLockInfo").gameObject.SetActive(false);
                UnityEngine.UI.Button tempChapterBtn = transform.parent.GetComponent<UnityEngine.UI.Button>();
                tempChapterBtn.interactable = true;
                ColorBlock tempColorBlock = tempChapterBtn.colors;
                Color tempColor = tempColorBlock.normalColor;

                tempColor.a = 255;
                tempColorBlock.normalColor = tempColor;
                tempColorBlock.highlightedColor = tempColor;     
                
                tempChapterBtn.colors = tempColorBlock;
            }
        }

        // Each chapter is counted as 100 stages. 37 clears give a fill of 0.37 and the text "37 /
        // 100".
        int nClearStageCount = UserMng.Instance.GetChapterClearCount(m_nChapter);
        float tempProfit = nClearStageCount / 100f * 1.0f;
        imgProgress.fillAmount = tempProfit;
        textStageClearInfo.text = nClearStageCount.ToString()+" / 100";
    }
}

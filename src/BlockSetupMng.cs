/*
 * Fills the block-skin selection list and records which skin the user picks. InitBlockSetupLayer
 * walks the children of m_objSkinContent, opening or locking each entry by chapter clear counts,
 * then turns on only the toggle whose 1-based position equals the saved skin number. Choosing a
 * skin runs three handlers in order: onClickBlockSkin1 stores the clicked block set or shows
 * CustomPopup, onClickBlockSkin2 moves the toggle, and onClickBlockSkin3 saves the number. The
 * second and third do nothing unless the first stored a set.
 */
using UnityEngine.UI;
using Spine.Unity;
using UnityEngine;

// mng. 블록 변경 관련 페이
public class BlockSetupMng : MonoBehaviour
{
    public GameObject m_SetupBlockObj;
    public GameObject m_objSkinContent;

    private GameObject m_SelectBlockSetObj;
    public GameObject CustomPopup;

    private int m_nChapterNum;
    

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
       
    }

    public void InitBlockSetupLayer()
    {
        int i = 0;
        int nChapterNum = 0;

        foreach (Transform objSkinObj in m_objSkinContent.transform)
        {
            // The first entry is always open, whatever the clear counts are.
            if(i == 0)
            {
                string strSkinName = GameMng.Instance.GetSkinNumByName(i + 1);

                Text strTxt = objSkinObj.transform.Find("BlockSkinNameText").GetComponent<Text>();
                strTxt.text = strSkinName;

                objSkinObj.Find("Open").gameObject.SetActive(true);
                objSkinObj.Find("Close").gameObject.SetActive(false);

                SkinBlockDeploy(objSkinObj.Find("Open").Find("BlockObj").gameObject, i);

                i += 1;

                continue;
            }

            // The counter wraps after five entries, so each chapter's thresholds restart at 0.
            if (nChapterNum > 4)
            {
                nChapterNum = 0;
}
            
            // Later entries come in groups of five per chapter. For i = 1 to 5, nChapterNum runs 0
            // to 4 and nSkinClass is 0, so entry 3 opens when chapter 1 has more than 40 clears.
            // At i = 6 the counter has wrapped and chapter 2 is checked against 0.
            int nClearClass = nChapterNum * 20;
            int nSkinClass = (i - 1) / 5;

            int nChapterClearCount = UserMng.Instance.GetChapterClearCount(nSkinClass + 1);

            if (nClearClass < nChapterClearCount)
            {
                string strSkinName = GameMng.Instance.GetSkinNumByName(i + 1);

                Text strTxt = objSkinObj.transform.Find("BlockSkinNameText").GetComponent<Text>();
                strTxt.text = strSkinName;

                objSkinObj.Find("Open").gameObject.SetActive(true);
                objSkinObj.Find("Close").gameObject.SetActive(false);

                SkinBlockDeploy(objSkinObj.Find("Open").Find("BlockObj").gameObject, i);
            }
            else
            {
                objSkinObj.Find("Open").gameObject.SetActive(false);
                objSkinObj.Find("Close").gameObject.SetActive(true);

                // Locked entries show the name returned for skin number 0.
                string strSkinName = GameMng.Instance.GetSkinNumByName(0);

                Text strTxt = objSkinObj.transform.Find("BlockSkinNameText").GetComponent<Text>();
                strTxt.text = strSkinName;
            }
            
            nChapterNum++;

            i += 1;
        }

        // Toggles are counted from 1 in child order, so the first entry matches m_nUserBlockSkin
        // 1.
        int nToggle = 1;

        foreach (Transform objSkinObj in m_objSkinContent.transform)
        {
            Toggle objToggle = objSkinObj.transform.Find("Toggle").GetComponent<Toggle>();

            if(nToggle == UserMng.Instance.m_nUserBlockSkin)
            {
                objToggle.isOn = true;
            }
            else
            {
                objToggle.isOn = false;
            }

            nToggle++;
        }
    }

    // 스킨 설치
    void SkinBlockDeploy(GameObject BlockSetObj, int _nBlockSkinSetNum)
    {
        int nBlockCount = 0;
        foreach (Transform blockObj in BlockSetObj.transform)
        {
            // Each block child is shown only if the user holds that block of this set.
            bool bGetReward = UserMng.Instance.GetIsRetentiveBlockSkin(_nBlockSkinSetNum, nBlockCount);

            if (bGetReward == true)
            {
                blockObj.gameObject.SetActive(true);


                // Names are 1-based with two digits: block index 2 of set 0 gets block_get_03_idle
                // and skin face_01.
                string strIdleName = string.Format("block_get_{0:D2}_idle", nBlockCount + 1);
                string strFaceName = string.Format("face_{0:D2}", _nBlockSkinSetNum + 1);

                SkeletonGraphic blockAni = blockObj.GetComponent<SkeletonGraphic>();
                blockAni.Skeleton.SetSkin(strFaceName);

                blockAni.startingAnimation = strIdleName;
                blockAni.AnimationState.SetAnimation(0, strIdleName, false);
            }
            else
            {
                blockObj.gameObject.SetActive(false);
            }

            nBlockCount++;
        }
    }

    /// <summary>
    /// Sets every block in m_SetupBlockObj to skin face_01; nextSkin does the same with face_02.
    /// </summary>
    public void prevSkin()
    {
        foreach (Transform blockObj in m_SetupBlockObj.transform)
        {
            SkeletonAnimation blockAni = blockObj.GetComponent<SkeletonAnimation>();
            blockAni.skeleton.SetSkin("face_01");
        }
    }

    public void nextSkin()
    {
        foreach (Transform blockObj in m_SetupBlockObj.transform)
        {
            SkeletonAnimation blockAni = blockObj.GetComponent<SkeletonAnimation>();
            blockAni.skeleton.SetSkin("face_02");
        }
    }

    public void onClickSetChapter(int _nChapter)
    {
        m_nChapterNum = _nChapter;
    }

    public void onClickBlockSkin1(GameObject _BlockObj)
    {
        // A locked entry's block set has an inactive parent; the selection is cleared, so the
        // later handlers return early.
        if(_BlockObj.transform.parent.gameObject.active == false)
        {
            m_SelectBlockSetObj = null;
            CustomPopup.SetActive(true);

            return;
        }

        // A set with fewer active blocks than nMaxBlockCnt counts as incomplete and cannot be
        // picked.
        if (GameMng.Instance.GetChildActiveCnt(_BlockObj.transform) < GameMng.Instance.nMaxBlockCnt)
        {           
            m_SelectBlockSetObj = null;
            CustomPopup.SetActive(true);

            return;
        }

        m_SelectBlockSetObj = _BlockObj;
    }

    public void onClickBlockSkin2(Toggle _UIToggle)
    {
        if (m_SelectBlockSetObj == null) return;
        // The stored set goes through the same checks again before the toggles change.
        if (GameMng.Instance.GetChildActiveCnt(m_SelectBlockSetObj.transform) < GameMng.Instance.nMaxBlockCnt) return;

        if (m_SelectBlockSetObj.transform.parent.gameObject.active == false) return;

        // Every toggle is cleared before the clicked one is turned on, which leaves only one on.
        foreach (Transform objSkinObj in m_objSkinContent.transform)
        {
            Toggle objToggle = objSkinObj.transform.Find("Toggle").GetComponent<Toggle>();

            objToggle.isOn = false;
        }

        _UIToggle.isOn = true;
    }

    public void onClickBlockSkin3(int _nSkinNum)
    {
        if (m_SelectBlockSetObj == null) return;
        if (GameMng.Instance.GetChildActiveCnt(m_SelectBlockSetObj.transform) < GameMng.Instance.nMaxBlockCnt) return;

        if (m_SelectBlockSetObj.transform.parent.gameObject.active == false) return;

        // The skin number is saved directly.
        UserMng.Instance.m_nUserBlockSkin = _nSkinNum;
        UserMng.Instance.BlockSkinSetNumSave();
    }
}

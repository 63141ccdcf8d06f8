/*
 * Drives the in-game UI of a block puzzle: the hint counter and hint button, the pause and clear
 * popups, moving to the next or a chosen stage, restarting, and the block-skin unlock screens.
 * Stage changes and restarts follow one reset order. They clear the hint outlines under
 * objHintBlockMng and the block outlines under the scene object "BlockMng", unmark every BlockInfo
 * under "MainBackGrid", and then ask GameMng to build the stage. Game state is shared through the
 * GameMng and UserMng singletons, mainly the current chapter and stage numbers, the pause flag and
 * CheckHintList. The skin screens run in a fixed order: BlockSkinDirection fills ClearPopup3, and
 * once the whole set is owned it schedules BlockSkinDirection2 for ClearPopup4.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IngameUIMng : MonoBehaviour
{
    public GameObject IngameMainGrid;
    public GameObject objHintBlockMng;
    public GameObject HintBlockPrefab;
    public Text HintCntText;
    public MainUIMng m_MainUiMng;
    public GameObject PausePupup;
    public GameObject ClearPopup1;
    public GameObject ClearPopup2;
    public GameObject ClearPopup3;
    public GameObject ClearPopup4;
    public GameObject TouchBlockImg;        // Popup4에서 페이스 터치하기 전 오브젝트
    public GameObject ClearPopup3_BlockSkinObj;
    public GameObject ApxGetAHintAni;
    public GameObject ApxGetAHintAni2;
    public Text ClearPopup1StageInfoText;
    public Text ClearPopup2StageInfoText;
    public GameObject TypePopup;
    public GameObject ApxGetHintPopup;

    /// <summary>
    /// Number of hints taken in the current stage. It is set back to 0 by the next-stage,
    /// target-stage and restart paths, and onClickHint compares it with the stage's piece count.
    /// </summary>
    public int m_nHintCnt;

    /// <summary>
    /// Shows the player's stored hint total as soon as the UI starts, before any hint is used or
    /// bought.
    /// </summary>
    void Start()
    {
        string strHintCnt = UserMng.Instance.GetUserHintCnt().ToString();
        HintCntText.text = strHintCnt;
    }

    void Update()
    {
    }
    
    /// <summary>
    /// Goes from a cleared stage to the next stage in the same chapter. It does nothing while a
    /// block-skin effect plays or while the current stage is not yet cleared.
    /// </summary>
    public void onClickNextStageBtn()
    {
        if (GameMng.Instance.m_bisBlockSkinEffect)
            return;

        // 클리어 한 스테이지가 아니면 Return
        if (!UserMng.Instance.GetIsClearTheStage(GameMng.Instance.nCurChapterNum, GameMng.Instance.nCurStageNum))
            return;

        // Hides the hint-reward animations and resets their timer so they do not carry over into
        // the new stage.
        ApxGetAHintAni.SetActive(false);
        ApxGetAHintAni2.SetActive(false);
        GameMng.Instance.fApxHintTime = 0;
        // 지워진 블록테두리들 전부 지우고 재생성, 완성된 블록 저장 리스트 비우기
        // BlockMng에 붙어있는 블록 테두리 전부 지움
        GameObject objBlockMng = GameObject.Find("BlockMng");
        // Destroy takes effect at the end of the frame, so these children are gone before the next
        // frame and not while this loop runs.
        foreach (Transform child in objBlockMng.transform)
        {
            Destroy(child.gameObject);
        }

        // Target
        GameMng.Instance.nCurStageNum++;

        // Hint outlines are parented under objHintBlockMng by CreateHintBlock, so removing the
        // children here removes every hint shown in the finished stage.
        foreach (Transform child in objHintBlockMng.transform)
        {
            Destroy(child.gameObject);
        }

        GameMng.Instance.CheckHintList.Clear();

        // 스테이지 다시 만들기 위해서 알고리즘 부른 블록 체크안된 상태로
        GameObject backGrid = GameObject.Find("MainBackGrid");
        // Every child of MainBackGrid is expected to carry a BlockInfo component. Clearing
        // bIsChecked lets the stage-building algorithm visit each cell again.
        foreach (Transform temp in backGrid.transform)
        {
            BlockInfo temp2 = temp.GetComponent<BlockInfo>();
            temp2.bIsChecked = false;
        }
        
        // The stage number has already been raised, so this tests the new stage. m_bIsRestart is
        // cleared only when that stage was cleared before. Otherwise it keeps its value from a
        // restart.
        if (UserMng.Instance.GetIsClearTheStage(GameMng.Instance.nCurChapterNum, GameMng.Instance.nCurStageNum))
            GameMng.Instance.m_bIsRestart = false;
        GameMng.Instance.m_bIsPause = false;
        
        // 맨위 스테이지 a-b 표시
        m_MainUiMng.RefChapterAndStageText();

        if (ClearPopup1.active)
            ClearPopup1.SetActive(false);
        if(ClearPopup2.active)
            ClearPopup2.SetActive(false);
        if (ClearPopup3.active)
            ClearPopup3.SetActive(false);
        // 힌트 카운트 초기화
        m_nHintCnt = 0;


        // 마지막 스테이지까지 클리어시 게임종료
        if (GameMng.Instance.nCurStageNum > GameMng.Instance.nMaxStageNum)
        {
            // Stage numbers above nMaxStageNum leave the in-game screen before CreateStage runs,
            // so no board is built and no interstitial is shown on this path.
            m_MainUiMng.onIngameExit();
            return;
        }
        // The first argument tells CreateStage whether the new stage is already cleared. The
        // second is false here, and onClickRestart passes true.
        GameMng.Instance.CreateStage(UserMng.Instance.GetIsClearTheStage(GameMng.Instance.nCurChapterNum, GameMng.Instance.nCurStageNum), false);
        // In the mode that Mode3Check detects, the back grid's colour alpha is set to zero after
        // the stage is built.
        if (GameMng.Instance.Mode3Check())
        {
            CustomGrid cGrid = backGrid.GetComponent<CustomGrid>();
            cGrid.GridColerA_Zero();
        }

        AdMngScp.Instance.Show_Interstitial();
    }

    /// <summary>
    /// Follows the same reset sequence as the next stage button and moves to the given chapter and
    /// stage.
    /// </summary>
    public void TargetStage(int _nChapter, int _nStage)
    {
        // The clear check uses the stage being left, not the target, so this runs only from a
        // cleared stage.
        if (GameMng.Instance.m_bisBlockSkinEffect)
            return;

        // 클리어 한 스테이지가 아니면 Return
        if (!UserMng.Instance.GetIsClearTheStage(GameMng.Instance.nCurChapterNum, GameMng.Instance.nCurStageNum))
            return;

        // 지워진 블록테두리들 전부 지우고 재생성, 완성된 블록 저장 리스트 비우기
        // BlockMng에 붙어있는 블록 테두리 전부 지움
        GameObject objBlockMng = GameObject.Find("BlockMng");
        foreach (Transform child in objBlockMng.transform)
        {
            Destroy(child.gameObject);
        }

        // Target
        GameMng.Instance.nCurChapterNum = _nChapter;
        GameMng.Instance.nCurStageNum = _nStage;

        foreach (Transform child in objHintBlockMng.transform)
        {
            Destroy(child.gameObject);
        }

        GameMng.Instance.CheckHintList.Clear();

        // 스테이지 다시 만들기 위해서 알고리즘 부른 블록 체크안된 상태로
        GameObject backGrid = GameObject.Find("MainBackGrid");
        foreach (Transform temp in backGrid.transform)
        {
            BlockInfo temp2 = temp.GetComponent<BlockInfo>();
            temp2.bIsChecked = false;
        }

        if (UserMng.Instance.GetIsClearTheStage(GameMng.Instance.nCurChapterNum, GameMng.Instance.nCurStageNum))
            GameMng.Instance.m_bIsRestart = false;
        GameMng.Instance.m_bIsPause = false;

        // 맨위 스테이지 a-b 표시
        m_MainUiMng.RefChapterAndStageText();

        if (ClearPopup1.active)
            ClearPopup1.SetActive(false);
        if (ClearPopup2.active)
            ClearPopup2.SetActive(false);
        if (ClearPopup3.active)
            ClearPopup3.SetActive(false);
        // 힌트 카운트 초기화
        m_nHintCnt = 0;


        // Unlike onClickNextStageBtn, there is no upper-bound exit and no Mode3Check grid step on
        // this path.
        GameMng.Instance.CreateStage(UserMng.Instance.GetIsClearTheStage(_nChapter, _nStage), false);
        AdMngScp.Instance.Show_Interstitial();
    }
    
    /// <summary>
    /// Rebuilds the current stage from scratch and closes the popup it was opened from. It is
    /// ignored while a block-skin effect plays.
    /// </summary>
    public void onClickRestart(GameObject _Popup)
    {
        if (GameMng.Instance.m_bisBlockSkinEffect)
            return;
        ApxGetAHintAni.SetActive(false);
        ApxGetAHintAni2.SetActive(false);
        GameMng.Instance.fApxHintTime = 0;

        foreach (Transform child in objHintBlockMng.transform)
        {
            Destroy(child.gameObject);
        }

        GameMng.Instance.CheckHintList.Clear();

        // 힌트 카운트 다시 초기화
        m_nHintCnt = 0;

        // Sound index 4 is played before the board is torn down.
        SoundMngSct.inst.ShotSound(4);
        // 지워진 블록테두리들 전부 지우고 재생성, 완성된 블록 저장 리스트 비우기
        // BlockMng에 붙어있는 블록 테두리 전부 지움
        GameObject objBlockMng = GameObject.Find("BlockMng");
        foreach (Transform child in objBlockMng.transform)
        {
            Destroy(child.gameObject);
        }

        // 스테이지 다시 만들기 위해서 알고리즘 부른 블록 체크안된 상태로
        GameObject backGrid = GameObject.Find("MainBackGrid");
        foreach (Transform temp in backGrid.transform)
        {
            BlockInfo temp2 = temp.GetComponent<BlockInfo>();
            temp2.bIsChecked = false;
        }

        GameMng.Instance.CheckHintList.Clear();
        // The first argument false tells CreateStage the stage is not cleared, and the second
        // argument marks this as a restart.
        GameMng.Instance.CreateStage(false, true);
        _Popup.SetActive(false);
        GameMng.Instance.m_bIsRestart = true;   // 스테이지 클리어 후 다음스테이지 가면 OrignBoardScroemSmoth.cs에서 토글이 바로 켜지는데 우선 임시로 방지하는 용도로 추가

        if (GameMng.Instance.Mode3Check())
        {
            CustomGrid cGrid = backGrid.GetComponent<CustomGrid>();
            cGrid.GridColerA_Zero();
        }
        // The popup was deactivated just above, so this normally leaves the game unpaused.
        if (_Popup.active)
            GameMng.Instance.m_bIsPause = true;
        else
            GameMng.Instance.m_bIsPause = false;
    }

    /// <summary>
    /// Shows a translucent outline of one solved piece of the current stage. If the user cannot use
    /// hints, it opens the "type_e" page of TypePopup and pauses instead.
    /// </summary>
    public void onClickHint()
    {
        if (!UserMng.Instance.GetCanIUseHints())
        {
            // Every page under PopupType is hidden first, so only "type_e" is visible when the
            // popup opens.
            for (int i = 0; i < TypePopup.transform.Find("PopupType").transform.childCount; i++)
                TypePopup.transform.Find("PopupType").transform.GetChild(i).gameObject.SetActive(false);
            TypePopup.SetActive(true);
            TypePopup.transform.Find("PopupType").Find("type_e").gameObject.SetActive(true);
            GameMng.Instance.m_bIsPause = true;
            return;
        }

        // Stage data is keyed by strings, e.g. chapter 2 and stage 7 give "ChapterKey2" and
        // "StageKey7".
        string strCurChapter = "ChapterKey" + GameMng.Instance.nCurChapterNum;
        string strCurStage = "StageKey" + GameMng.Instance.nCurStageNum;

        int nMaxBlock = GameMng.Instance.dtMapInfo[strCurChapter].dtStage[strCurStage].dtCompleteBlock.Count;
        Dictionary<string, SaveCompleteBlockInfo> dt = GameMng.Instance.dtMapInfo[strCurChapter].dtStage[strCurStage].dtCompleteBlock;

        // When every piece has been hinted, the method returns before UsedHint, so no hint is
        // spent. For example, a stage of 5 pieces stops after the fifth hint.
        if (nMaxBlock <= m_nHintCnt || nMaxBlock <= GameMng.Instance.CheckHintList.Count)
            return;

        List<string> randList = new List<string>();


        // With no earlier hints every solved piece is a candidate. Otherwise only pieces whose
        // group number is not yet in CheckHintList are collected.
        if (GameMng.Instance.CheckHintList.Count == 0)
        {
            foreach (string strKey in dt.Keys)
            {
                randList.Add(strKey);
            }
        }
        else
        {
            foreach (string strKey in dt.Keys)
            {
                SaveCompleteBlockInfo tempClass = dt[strKey];

                for (int i = 0; i < GameMng.Instance.CheckHintList.Count; i++)
                {
                    // 이미 힌트로 나온 블록 그룹은 선택하지 않는다
                    if (GameMng.Instance.CheckHintList.Contains(tempClass.nBlockGroupNum))
                        continue;

                    // 체크리스트에 없는 키값들을 모으기
                    randList.Add(strKey);
                }
            }
        }
        // 체크 리스트에 없는 키값 중 하나만 랜덤 선택
        int nRandNum = UnityEngine.Random.Range(0, randList.Count);

        // The group is recorded before the outline is built, so later hints in this stage exclude
        // it. CheckHintList is cleared only on stage change or restart.
        GameMng.Instance.CheckHintList.Add(dt[randList[nRandNum]].nBlockGroupNum);



        CreateHintBlock(randList[nRandNum]);




        // The hint is charged only after its outline has been created, and the counter text is
        // then refreshed from UserMng.
        UserMng.Instance.UsedHint();
        SoundMngSct.inst.ShotSound(5);
        // 텍스트 변경
        string strHintCnt = UserMng.Instance.GetUserHintCnt().ToString();
        HintCntText.text = strHintCnt;

        m_nHintCnt++;
    }


    /// <summary>
    /// Opens or closes the pause popup, and the pause flag follows the popup's new visibility.
    /// </summary>
    public void onClickPauseBtn()
    {
        SoundMngSct.inst.ShotSound(7);
        PausePupup.SetActive(!PausePupup.active);
        if(PausePupup.active)
            GameMng.Instance.m_bIsPause = true;
        else
            GameMng.Instance.m_bIsPause = false;
    }

    /// <summary>
    /// Shows or hides the first clear popup and sets the pause flag to match. The sound plays only
    /// when it opens.
    /// </summary>
    public void ClearPopupActive(bool _bIsActive)
    {

        if (_bIsActive) SoundMngSct.inst.ShotSound(7);
        ClearPopup1.SetActive(_bIsActive);
        if (_bIsActive)
            GameMng.Instance.m_bIsPause = true;
        else
            GameMng.Instance.m_bIsPause = false;
    }

    /// <summary>
    /// Same as ClearPopupActive, but for the second clear popup.
    /// </summary>
    public void ClearPopup2Active(bool _bIsActive)
    {
        if (_bIsActive) SoundMngSct.inst.ShotSound(7);
        ClearPopup2.SetActive(_bIsActive);
        if (_bIsActive)
            GameMng.Instance.m_bIsPause = true;
        else
            GameMng.Instance.m_bIsPause = false;
    }

    /// <summary>
    /// Shows or hides the third clear popup and pauses to match. When it opens, it also writes
    /// "Stage chapter-stage Clear." into its StageText, e.g. "Stage 1-3 Clear.".
    /// </summary>
    public void ClearPopup3Active(bool _bIsActive)
    {
        
        ClearPopup3.SetActive(_bIsActive);
        if (_bIsActive)
            GameMng.Instance.m_bIsPause = true;
        else
            GameMng.Instance.m_bIsPause = false;


        if (_bIsActive)
        {
            SoundMngSct.inst.ShotSound(7);

            Text StageText = ClearPopup3.transform.Find("Clear_Result_2").Find("StageText").GetComponent<Text>();
            string strStageText = "Stage " + GameMng.Instance.nCurChapterNum.ToString() + "-" + GameMng.Instance.nCurStageNum.ToString() + " Clear.";
            StageText.text = strStageText;
        }
    }

    /// <summary>
    /// Writes the "Stage chapter-stage" label into the first and second clear popups. It does not
    /// open them.
    /// </summary>
    public void SetClearPopupChapterStage()
    {
        string strStageText = "Stage " + GameMng.Instance.nCurChapterNum.ToString() + "-" + GameMng.Instance.nCurStageNum.ToString();
        ClearPopup1StageInfoText.text = strStageText;
        ClearPopup2StageInfoText.text = strStageText;
    }


    // 힌트를 누르면 랜덤으로 한개의 완성된 블록의 키값을 뽑아서 힌트블록을 만든다.
    void CreateHintBlock(string strKey)
    {
        GameObject backGrid = GameObject.Find("MainBackGrid");
        CustomGrid cGrid = backGrid.GetComponent<CustomGrid>();

        string strCurChapter = "ChapterKey" + GameMng.Instance.nCurChapterNum;
        string strCurStage = "StageKey" + GameMng.Instance.nCurStageNum;

        Dictionary<string, SaveCompleteBlockInfo> dt = GameMng.Instance.dtMapInfo[strCurChapter].dtStage[strCurStage].dtCompleteBlock;

        SaveCompleteBlockInfo tempClass = dt[strKey];



        // 힌트블록을 넣을 빈 오브젝트 생성
        GameObject emptyObj = new GameObject();
        // The holder is parented under objHintBlockMng, so the stage-change and restart paths
        // remove it with its pieces. It carries the piece group number in its own BlockInfo.
        emptyObj.transform.parent = objHintBlockMng.transform;
        emptyObj.AddComponent<BlockInfo>();
        BlockInfo emptyInfo = emptyObj.GetComponent<BlockInfo>();
        emptyInfo.nBlockGroupNum = tempClass.nBlockGroupNum;

        // One outline cell is created for each saved cell of the piece. Each cell uses the user's
        // current block skin and the animation saved for that cell.
        for (int i = 0; i < tempClass.ltBlockPirece.Count; i++)
        {
            // 같은 그룹으로 들어가있는 블록정보를 찾는다.
            int nPointX = tempClass.ltBlockPirece[i].nPointX;
            int nPointY = tempClass.ltBlockPirece[i].nPointY;
            int blockGroupNum = tempClass.ltBlockPirece[i].BlockGroupNum;
            // The skin index is zero-padded to two digits, e.g. skin 3 gives "face_03".
            string styleName = string.Format("face_{0:D2}", UserMng.Instance.m_nUserBlockSkin);

            string aniName = tempClass.ltBlockPirece[i].aniName;

            
            // GridCell is indexed row first, so Y comes before X. The cell is scaled to the grid
            // cell size so it covers exactly one board cell.
            GameObject block = Instantiate(HintBlockPrefab, cGrid.GridCell[nPointY, nPointX].transform.position, Quaternion.identity);
            block.transform.localScale = new Vector3(cGrid.Cell_WidthSize, cGrid.Cell_HeightSize, 1.0f);
            block.transform.parent = emptyObj.transform;
            BlockInfo blockData = block.GetComponent<BlockInfo>();
            blockData.nBlockCellX = nPointX;
            blockData.nBlockCellY = nPointY;

            blockData.spineSkinName = styleName;
            blockData.spineAniName = aniName;


            // 블록 정보 변경
            SkeletonAnimation skeleton = block.GetComponent<SkeletonAnimation>();
            skeleton.skeleton.SetSkin(styleName);
            skeleton.AnimationName = aniName;
            // Alpha 0.5 draws the outline half transparent, so it reads as a hint and not as a
            // placed piece.
            Color ColorChange = new Color(1, 1, 1, 0.5f);
            skeleton.skeleton.SetColor(ColorChange);
        }
    }

    /// <summary>
    /// Activates only the child of ClearPopup3_BlockSkinObj whose position equals _nBlockSkinNum
    /// and hides the rest. The shown child plays the "get" animation once and then loops the
    /// follow-up animation.
    /// </summary>
    public void BlockSkinDirection1(int _nBlockSkinNum)
    {
        int nChildCnt = 0;

        foreach (Transform child in ClearPopup3_BlockSkinObj.transform)
        {
            // The chapter is passed zero-based here.
            int nBlockSkinSetNum = GameMng.Instance.GetBlockSkinSetNum(GameMng.Instance.nCurChapterNum - 1, GameMng.Instance.nCurStageNum);
            if (_nBlockSkinNum == nChildCnt)
            {
                child.gameObject.SetActive(true);
                // Animation names are one-based, e.g. _nBlockSkinNum 0 gives "block_get_01_1" and
                // then "block_get_01_2".
                string strKeyGet = string.Format("block_get_{0:D2}_1", _nBlockSkinNum + 1);
                string strKeyIdle = string.Format("block_get_{0:D2}_2", _nBlockSkinNum + 1);

                SkeletonGraphic skeletonGraphic = child.GetComponent<SkeletonGraphic>();
                string strSkinName2 = string.Format("face_{0:D2}", nBlockSkinSetNum + 1);
                skeletonGraphic.Skeleton.SetSkin(strSkinName2);
                skeletonGraphic.AnimationState.SetAnimation(0, strKeyGet, false);
                // AddAnimation with delay 0 queues the looping animation to start as soon as the
                // first one ends.
                skeletonGraphic.AnimationState.AddAnimation(0, strKeyIdle, true, 0.0f);
            }
            else
            {
                child.gameObject.SetActive(false);
            }

            nChildCnt++;
        }
    }

    /// <summary>
    /// Fills ClearPopup3 with the newly won skin and the skins the user already owns. The new skin
    /// plays its "_3" get animation and owned ones show their idle pose. Any skin not owned is
    /// hidden.
    /// </summary>
    public void BlockSkinDirection(int _nBlockSkinNum)
    {
        int nChildCnt = 0;
        int nHaveBlockCnt = 0;

        foreach (Transform child in ClearPopup3_BlockSkinObj.transform)
        {
            int nBlockSkinSetNum = GameMng.Instance.GetBlockSkinSetNum(GameMng.Instance.nCurChapterNum - 1, GameMng.Instance.nCurStageNum);
            if (_nBlockSkinNum == nChildCnt)
            {
                child.gameObject.SetActive(true);
                // Only this branch uses the "_3" suffix. Owned skins use "_idle".
                string strKeyGet = string.Format("block_get_{0:D2}_3", _nBlockSkinNum + 1);
                
                SkeletonGraphic skeletonGraphic = child.GetComponent<SkeletonGraphic>();
                string strSkinName = string.Format("face_{0:D2}", nBlockSkinSetNum + 1);
                skeletonGraphic.Skeleton.SetSkin(strSkinName);
                skeletonGraphic.AnimationState.SetAnimation(0, strKeyGet, false);
                nHaveBlockCnt++;
            }
            // 보유중인 블록스킨들은 활성화
            else if (UserMng.Instance.GetIsRetentiveBlockSkin(nBlockSkinSetNum, nChildCnt))
            {
                child.gameObject.SetActive(true);
                string strKeyIdle = string.Format("block_get_{0:D2}_idle", nChildCnt + 1);

                SkeletonGraphic skeletonGraphic = child.GetComponent<SkeletonGraphic>();
                string strSkinName = string.Format("face_{0:D2}", nBlockSkinSetNum + 1);
                skeletonGraphic.Skeleton.SetSkin(strSkinName);
                skeletonGraphic.AnimationState.SetAnimation(0, strKeyIdle, false);

                nHaveBlockCnt++;
            }
            else
            {
                child.gameObject.SetActive(false);
            }

            nChildCnt++;
        }

        // 4개 블록 스킨이 모두 풀리면 클리어 팝업에서 스킨셋 선택하게 만들기
        if(nHaveBlockCnt == GameMng.Instance.nMaxBlockCnt)
        {
            TouchBlockImg.SetActive(true);
            // Invoke finds the method by its name string, so renaming BlockSkinDirection2 would
            // silently stop this step. The 3-second delay lets the get animation play first.
            Invoke("BlockSkinDirection2", 3.0f);
        }


    }
    
    // 스킨셋을 만들기 해금된 블록스킨을 보여주고 스킨셋을 정하는 스탭
    public void BlockSkinDirection2()
    {
        // Hides the touch-block image shown by BlockSkinDirection and opens ClearPopup4, where
        // every skin of the set is shown in its idle pose.
        TouchBlockImg.SetActive(false);
        ClearPopup4.SetActive(true);
        
        int nChildCnt = 0;
        // Turns chapter and stage into one running stage number. For example, chapter 2, stage 5
        // and nMaxStageNum 20 give 25.
        int nNowStage = (GameMng.Instance.nCurChapterNum - 1) * GameMng.Instance.nMaxStageNum + GameMng.Instance.nCurStageNum;

        // 블록정보 세팅
        foreach (Transform child in ClearPopup4.transform.Find("BlockSkin").transform)
        {
            int nBlockSkinSetNum = GameMng.Instance.GetBlockSkinSetNum(GameMng.Instance.nCurChapterNum - 1, GameMng.Instance.nCurStageNum);
            
            child.gameObject.SetActive(true);
            string strKeyIdle = string.Format("block_get_{0:D2}_idle", nChildCnt + 1);
                
            SkeletonGraphic skeletonGraphic = child.GetComponent<SkeletonGraphic>();
            string strSkinName = string.Format("face_{0:D2}", nBlockSkinSetNum + 1);
            skeletonGraphic.Skeleton.SetSkin(strSkinName);
            skeletonGraphic.AnimationState.SetAnimation(0, strKeyIdle, false);
            
            nChildCnt++;
        }

        // 스킨셋 타이틀 명 유저에게 보여주기
        int nSkinSetNum = nNowStage / 20;
        Text ClearPopup4BlockSkinSetNameText = ClearPopup4.transform.Find("Clear_Result_2").Find("SkinSetNameText").GetComponent<Text>();
        ClearPopup4BlockSkinSetNameText.text = GameMng.Instance.GetSkinNumByName(nSkinSetNum + 1);

        // 스킨셋 팅 대화 스파인
        SkeletonGraphic skeletonGraphic1 = ClearPopup4.transform.Find("GetBlockEvent").GetComponent<SkeletonGraphic>();
        // Plays the "idle" animation once on the GetBlockEvent spine, without looping.
        skeletonGraphic1.AnimationState.SetAnimation(0, "idle", false);

    }
    /// <summary>
    /// Reloads the hint counter text from UserMng. onClick_Inapp registers it as the purchase
    /// callback.
    /// </summary>
    public void RefHintText()
    {
        HintCntText.text = UserMng.Instance.GetUserHintCnt().ToString();
    }

    /// <summary>
    /// Starts one of three purchases and registers RefHintText as PluginMgr's in-app callback, so
    /// the hint counter shows the new total. Values 1 to 3 map to onClickInApp02 to onClickInApp04.
    /// Any other value does nothing.
    /// </summary>
    public void onClick_Inapp(int inappNum)
    {
        switch (inappNum)
        {
            case 1:
                PluginMgr.Instance.onClickInApp02();
                PluginMgr.DelegateInapp delegatorInapp = new PluginMgr.DelegateInapp(RefHintText);
                PluginMgr.Instance.SetDelegateInapp(delegatorInapp);
                break;
            case 2:
                PluginMgr.Instance.onClickInApp03();
                PluginMgr.DelegateInapp delegatorInapp2 = new PluginMgr.DelegateInapp(RefHintText);
                PluginMgr.Instance.SetDelegateInapp(delegatorInapp2);
                break;
            case 3:
                PluginMgr.Instance.onClickInApp04();
                PluginMgr.DelegateInapp delegatorInapp3 = new PluginMgr.DelegateInapp(RefHintText);
                PluginMgr.Instance.SetDelegateInapp(delegatorInapp3);
                break;

        }
    }

    /// <summary>
    /// Only opens the hint-reward popup. It does not change the pause flag.
    /// </summary>
    public void onClick_ApxGet_Hint()
    {
        ApxGetHintPopup.SetActive(true);
    }
}

/*
 * Controls which screen layer of the main scene is visible, keeps a stack of visited layer ids,
 * and sends the Escape key and the back button through one handler. onChangeBtn pushes a LayerNum
 * id onto linkedLayerDepth and calls changeLayer, which turns the matching layer objects on and
 * the rest off; onBackBtn pops the stack and shows the new last entry, and onIngameExit clears the
 * stage objects before it pops. GameMng.Instance holds the current chapter and stage numbers, and
 * UserMng.Instance holds the clear data, both read by most methods here. bIsEditMode picks between
 * the play and edit versions of the game and stage screens. StageBtnOpenCheck works out each stage
 * button's look from the clear data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Its public fields are serialized references that Unity fills from the scene; many methods also
/// reach child objects by hard-coded names through transform.Find, so renaming a child in the scene
/// breaks the lookup at run time.
/// </summary>
public class MainUIMng : MonoBehaviour
{
    public GameObject MenuLayer;
    public GameObject LevelLayer;
    public GameObject ClearPopup;
    public GameObject IngameLayer;
    public GameObject IngameUILayer;
    public GameObject TitleLayer;
    public GameObject ChapterLayer;
    public GameObject ChapterPageControll;
    public GameObject EditLayer;
    public GameObject EditUILayer;
    public GameObject HintBlockMng;
    /// <summary>
    /// inGameUIMngSct is used only for the block skin effect on the third clear popup, while
    /// ingameUIMng handles the next-stage button and the hint animations; both have the same type
    /// and can point to one object.
    /// </summary>
    public IngameUIMng inGameUIMngSct;

    public GameObject BackBtn;

    /// <summary>
    /// In the game layer, each back press that reaches this popup toggles it and sets
    /// GameMng.Instance.m_bIsPause to match.
    /// </summary>
    public GameObject IngmaePausePopup;
    public GameObject OptionPopup;

    /// <summary>
    /// When any of these three clear popups is open, a back press closes it and moves on to the
    /// next stage through ingameUIMng.onClickNextStageBtn.
    /// </summary>
    public GameObject ClearPopup1;
    public GameObject ClearPopup2;
    public GameObject ClearPopup3;

    public GameObject StageStar;
    /// <summary>
    /// Several flows share this popup: its child "PopupType" holds the variants type_a, type_b and
    /// type_c, and each caller hides every variant before it shows the one it needs.
    /// </summary>
    public GameObject ExitPopup;
    public GameObject GoChapterPopup;
    public IngameUIMng ingameUIMng;
    public GameObject BlockSetupLayer;
    public BlockSetupMng blockSetupMng;
    public GameObject QuestLayer;

    public GameObject ShopLayer;

    public Text PageTitleText;

    public ScpTouchMng scpTouchMng;

    public GameObject GooglePopup;
    /// <summary>
    /// Shown at Start unless UserMng reports the terms as accepted; onClickTermsOkBtn hides it.
    /// </summary>
    public GameObject TELVIRIX_TermsPopup;

    public PageBlockSkinBoardControler skinBoardController;
    public PagingScrollViewController pagingScrollViewController;

    /// <summary>
    /// Set true only by the EditChapter case of changeLayer and set false by the MenuLayer and
    /// IngameChapter cases, so it stays on through the chapter, stage and game screens reached from
    /// edit mode.
    /// </summary>
    private bool bIsEditMode = false;

    /// <summary>
    /// Stack of LayerNum ids with the current screen at Last. onBackBtn pops only when Last is not
    /// the menu id, so on that path the menu entry seeded in Start stays at the bottom.
    /// </summary>
    LinkedList<int> linkedLayerDepth = new LinkedList<int>();

    /// <summary>
    /// One slot per chapter, indexed by chapter number minus one and written by setCurPage.
    /// </summary>
    int[] m_lstLastPage;

    void Awake()
    {
        // Sized in Awake, so GameMng.Instance and its nMaxChapterNum must be ready before this
        // object wakes.
        m_lstLastPage = new int[GameMng.Instance.nMaxChapterNum];
        for (int ii = 0; ii < GameMng.Instance.nMaxChapterNum; ii++)
        {
            m_lstLastPage[ii] = 0;
        }
    }

    // Use this for initialization
    void Start()
    {
        // The menu id goes in first so that going back from the first screen opened lands on the
        // menu again.
        linkedLayerDepth.AddLast((int)LayerNum.eLayerNum_MenuLayer);

        GameMng.Instance.GameMngInit();

        // 배경음 시작 (설정이 끔이면 SoundMngSct 가 틀지 않는다)
        SoundMngSct.inst.PlayerBGM(0);

        // A value of 1 means accepted; onClickTermsOkBtn stores 1 under the "ApxTermsSign"
        // PlayerPrefs key.
        if (UserMng.Instance.m_nApxTermsSign == 1)
        {
            TELVIRIX_TermsPopup.SetActive(false);
        }

        else
        {
            TELVIRIX_TermsPopup.SetActive(true);
        }

        // A value of 1 hides the shop's FacebookBonus entry, the same entry that
        // onClick_TelvirixFacebook_HintPlues hides after it grants its hints.
        if (UserMng.Instance.m_nApxFaceBookHint == 1)
        {
            ShopLayer.transform.Find("FacebookBonus").gameObject.SetActive(false);
        }

        else
        {
            ShopLayer.transform.Find("FacebookBonus").gameObject.SetActive(true);
        }
    }

    void Update()
    {
        // Unity reports the Android hardware back button as KeyCode.Escape, so that button and the
        // on-screen back button share onBackBtn.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            onBackBtn();
        }
    }

    /// <summary>
    /// nBtnIdx is not read, and nothing is pushed onto linkedLayerDepth here, so a later back press
    /// goes to whatever entry the stack already held.
    /// </summary>
    public void onClickDiffiBtn(int nBtnIdx)
    {
        MenuLayer.SetActive(false);
        LevelLayer.SetActive(true);

        IngameLayer.SetActive(false);
    }

    public void onBackBtn()
    {
        // ClearPopup is hidden on every back press before anything else is checked.
        ClearPopup.gameObject.SetActive(false);

        // When the current screen is not the menu, the branches below either handle a popup and
        // return, or fall through to pop one stack entry.
        if (linkedLayerDepth.Last.Value != (int)LayerNum.eLayerNum_MenuLayer)
        {
            //여기에서 Edit 모드에서 생성해 놓은 블럭을 전부 파괴시켜 준다.
            if (bIsEditMode && linkedLayerDepth.Last.Value == (int)LayerNum.eLayerNum_GameLayer)
            {
                // 메인 부모 Object를 가져온다
                GameObject objParent = EditLayer.transform.Find("EditMainBackGrid").gameObject;

                // Leaving the edit game screen clears everything that edit mode built: the cells
                // under each child of EditMainBackGrid, the children of DeployBlockLayer and
                // DeployMode2BlockLayer, and the children of BlockMng. GameObject.Find only finds
                // active objects, so these holders must be active when this runs.
                foreach (Transform backGridTrans in objParent.transform)
                {

                    //자식들을 전부 제거
                    foreach (Transform cellTrans in backGridTrans.transform)
                    {
                        Destroy(cellTrans.gameObject);
                    }
                }
                //자식들의 부모 오브젝트들도 전부 제거
                //MainBackGrid -> DeployBlockLayer
                GameObject blockLayerTrans = GameObject.Find("DeployBlockLayer");
                foreach (Transform blockLayer in blockLayerTrans.transform)
                {
                    Destroy(blockLayer.gameObject);
                }

                //MainBackGrid -> DeployMode2BlockLayer
                GameObject blockMode2LayerTrans = GameObject.Find("DeployMode2BlockLayer");
                foreach (Transform blockMode2Layer in blockMode2LayerTrans.transform)
                {
                    Destroy(blockMode2Layer.gameObject);
                }

                // BlockMog에 들어가있는 Block Object들을 전부 파괴 시킨다.
                foreach (Transform blockMngSkin in GameObject.Find("BlockMng").transform)
                {
                    Destroy(blockMngSkin.gameObject);
                }
            }
            else if (!bIsEditMode && linkedLayerDepth.Last.Value == (int)LayerNum.eLayerNum_IngameChapter) {
                // On the chapter screen an open ExitPopup (for example the locked-chapter notice)
                // is closed, and the method returns without popping the chapter screen.
                if (ExitPopup.activeSelf) {
                    ExitPopup.SetActive(false);
                    return;
                }
            }
            //인게임 뒤로가기 했을때
            else if (!bIsEditMode && linkedLayerDepth.Last.Value == (int)LayerNum.eLayerNum_GameLayer)
            {
                // In the play game screen the checks run in a fixed order: clear popups 1, 2 and
                // 3, then ExitPopup, then pause. Every branch returns, so this path never pops the
                // game layer; leaving it goes through onIngameExit instead.
                SoundMngSct.inst.ShotSound(0);
                
                if (ClearPopup1.active)
                {
                    ClearPopup1.SetActive(false);
                    ingameUIMng.onClickNextStageBtn();
                    return;
                }

                if (ClearPopup2.active)
                {
                    ClearPopup2.SetActive(false);
                    ingameUIMng.onClickNextStageBtn();
                    return;
                }

                if (ClearPopup3.active)
                {
                    // While the skin effect flag is set, the first back press plays
                    // BlockSkinDirection with the block count from scpTouchMng and clears the
                    // flag; the next press closes the popup and goes to the next stage.
                    if (GameMng.Instance.m_bisBlockSkinEffect)
                    {
                        inGameUIMngSct.BlockSkinDirection(scpTouchMng.nAddBlockNum);
                        GameMng.Instance.m_bisBlockSkinEffect = false;
                        return;
                    }

                    ClearPopup3.SetActive(false);
                    ingameUIMng.onClickNextStageBtn();
                    return;
                }

                if (ExitPopup.activeSelf)
                {
                    ExitPopup.SetActive(false);
                    GameMng.Instance.m_bIsPause = false;
                    return;
                }

                // When no other popup is open, back toggles the pause popup: closing it resumes,
                // opening it pauses.
                if (IngmaePausePopup.active)
                {
                    GameMng.Instance.m_bIsPause = false;
                    IngmaePausePopup.SetActive(false);
                    return;
                }
                else
                {
                    GameMng.Instance.m_bIsPause = true;
                    IngmaePausePopup.SetActive(true);
                    return;
                }
            }

            else if (linkedLayerDepth.Last.Value == (int)LayerNum.eLayerNum_Option)
            {
                // The option popup is closed here, then the code below pops its entry as well.
                onClickOptionExit();
            }

            // Pop the current id and show the one now on top, for example menu, chapter, level
            // becomes menu, chapter with the chapter screen shown.
            linkedLayerDepth.RemoveLast();
            changeLayer(linkedLayerDepth.Last.Value);
        }

        else
        {
            // On the menu, back first closes the option popup, then the achievements popup, and
            // only when neither is open does it work on the exit popup.
            if (OptionPopup.active)
            {
                OptionPopup.SetActive(false);
                return;
            }

            if (GooglePopup.active)
            {
                GooglePopup.SetActive(false);
                return;
            }

            // Hide all variants so that only type_a, the quit prompt, is visible.
            foreach (Transform uiTransform in ExitPopup.transform.Find("PopupType").transform)
            {
                uiTransform.gameObject.SetActive(false);
            }

            ExitPopup.transform.Find("PopupType").Find("type_a").gameObject.SetActive(true);

            SoundMngSct.inst.ShotSound(0);

            // Random.Range with int bounds leaves out the upper bound, so each value lies from 0
            // to 99999 and the 50000 test below gives an even 50 percent split. For example, 73210
            // sets its flag to 1 and 12000 leaves it at 0.
            int nBannerIdxBossa = UnityEngine.Random.Range(0, 100000);
            int nBannerIdxBossB = UnityEngine.Random.Range(0, 100000);

            int nCheckBannerIdxBossa = 0;
            int nCheckBannerIdxBossb = 0;

            // Each draw picks one of a pair: the first draw decides between banners 1 and 2, the
            // second between banners 3 and 4, so exactly one banner of each pair is shown.
            if (nBannerIdxBossa >= 50000)
            {
                nCheckBannerIdxBossa = 1;
            }

            if (nBannerIdxBossB >= 50000)
            {
                nCheckBannerIdxBossb = 1;
            }

            // Banner_1을 출력
            if (nCheckBannerIdxBossa == 0)
            {
                ExitPopup.transform.Find("PopupType").Find("type_a").Find("Button_Telvirix_Banner_1").gameObject.SetActive(true);
                ExitPopup.transform.Find("PopupType").Find("type_a").Find("Button_Telvirix_Banner_2").gameObject.SetActive(false);
            }

            // Banner_2를 출력
            else {
                ExitPopup.transform.Find("PopupType").Find("type_a").Find("Button_Telvirix_Banner_1").gameObject.SetActive(false);
                ExitPopup.transform.Find("PopupType").Find("type_a").Find("Button_Telvirix_Banner_2").gameObject.SetActive(true);
            }

            // Banner_3을 출력
            if(nCheckBannerIdxBossb == 0)
            {
                ExitPopup.transform.Find("PopupType").Find("type_a").Find("Button_Telvirix_Banner_3").gameObject.SetActive(true);
                ExitPopup.transform.Find("PopupType").Find("type_a").Find("Button_Telvirix_Banner_4").gameObject.SetActive(false);

            }
            
            // Banner_4를 출력
            else
            {
                ExitPopup.transform.Find("PopupType").Find("type_a").Find("Button_Telvirix_Banner_3").gameObject.SetActive(false);
                ExitPopup.transform.Find("PopupType").Find("type_a").Find("Button_Telvirix_Banner_4").gameObject.SetActive(true);

            }

            // This is a toggle: when ExitPopup was already open, the same press rebuilds its
            // contents and then closes it.
            ExitPopup.SetActive(!ExitPopup.active);
        }
    }

    public void onIngameExit()
    {
        // Leaving is blocked while the block skin effect is still pending, the same flag that
        // onBackBtn checks for clear popup 3.
        if (GameMng.Instance.m_bisBlockSkinEffect)
            return;

        ingameUIMng.ApxGetAHintAni.SetActive(false);
        ingameUIMng.ApxGetAHintAni2.SetActive(false);
        // The hint animations and the hint timer are reset so the next stage starts without a hint
        // showing.
        GameMng.Instance.fApxHintTime = 0.0f;

        //여기에서 BlockMng에 들어가있는 Block들을 전부 파괴시켜 준다.

        // BlockMog Object를 가져온다.
        GameObject blockMngSkinTrans = GameObject.Find("BlockMng");
        // BlockMog에 들어가있는 Block Object들을 전부 파괴 시킨다.
        foreach (Transform blockMngSkin in blockMngSkinTrans.transform)
        {
            Destroy(blockMngSkin.gameObject);
        }

        //메인 배경 그리드를 가져온다.
        GameObject backGridTrans = GameObject.Find("MainBackGrid");
        //메인 배경 그리드 밑에 있는 모든 Object의 정보중 IsChecked를 false로 바꿔준다.
        foreach (Transform bgCheckTrans in backGridTrans.transform)
        {
            BlockInfo bgBlockInfo = bgCheckTrans.GetComponent<BlockInfo>();
            bgBlockInfo.bIsChecked = false;
        }

        foreach (Transform hintBlockTrans in HintBlockMng.transform)
        {
            Destroy(hintBlockTrans.gameObject);
        }

        // The hint list and the hint count are cleared together so they stay in step, both at
        // zero.
        GameMng.Instance.CheckHintList.Clear();
        ingameUIMng.m_nHintCnt = 0;

        // Pops the game layer entry and shows the entry below it, normally the stage select
        // screen.
        linkedLayerDepth.RemoveLast();
        changeLayer(linkedLayerDepth.Last.Value);
        GameMng.Instance.m_bIsRestart = false;
    }

    public void onChangeBtn(int _nTargetID)
    {
        // The stage select id is pushed only when the chapter is open; changeLayer is still called
        // and, for a locked chapter, shows the notice instead, so the stack keeps no entry for a
        // screen that never appeared.
        if (_nTargetID == (int)LayerNum.eLayerNum_Levellayer)
        {
            if (CheckIsStageOpen())
            {
                linkedLayerDepth.AddLast(_nTargetID);
            }
        }
        else
        {
            linkedLayerDepth.AddLast(_nTargetID);
        }
        changeLayer(_nTargetID);
    }

    public void changeLayer(int _nTargetID)
    {
        //0 = TitleLayer
        //1 = ChapterLayer
        //2 = IngameLayer
        switch (_nTargetID)
        {
            // Back to the title menu: edit mode ends, and every other layer, the back button, the
            // star counter and the page title are hidden.
            case (int)LayerNum.eLayerNum_MenuLayer: //타이틀 화면으로 가는 경우
                SoundMngSct.inst.ShotSound(0);
                bIsEditMode = false;
                MenuLayer.SetActive(true);
                IngameLayer.SetActive(false);
                IngameUILayer.SetActive(false);
                LevelLayer.SetActive(false);
                ChapterLayer.SetActive(false);
                ChapterPageControll.SetActive(false);
                EditLayer.SetActive(false);
                EditUILayer.SetActive(false);
                BackBtn.SetActive(false);
                StageStar.SetActive(false);
                BlockSetupLayer.SetActive(false);
                QuestLayer.SetActive(false);

                ShopLayer.SetActive(false);
                PageTitleText.gameObject.SetActive(false);
                break;

            // The chapter screen refreshes the star total and each chapter button's progress, and
            // shows an interstitial ad through AdStart.
            case (int)LayerNum.eLayerNum_IngameChapter: //챕터 레이어로 가는 경우
                SoundMngSct.inst.ShotSound(0);
                bIsEditMode = false;
                MenuLayer.SetActive(false);
                IngameLayer.SetActive(false);
                IngameUILayer.SetActive(false);
                LevelLayer.SetActive(false);
                ChapterLayer.SetActive(true);
                ChapterPageControll.SetActive(true);
                EditLayer.SetActive(false);
                EditUILayer.SetActive(false);
                BlockSetupLayer.SetActive(false);
                BackBtn.SetActive(true);
                StageStar.SetActive(true);
                QuestLayer.SetActive(false);

                ShopLayer.SetActive(false);

                PageTitleText.gameObject.SetActive(true);
                

                RefStageStar();
                AdStart();

                // UIChapterBtn의 RefProgress 실행 ( ChapterBtnInfo의 prog와 yellow 이미지 할당 )
                RefChapterProgress();

                ChapterPageControl chapterPageSct = ChapterPageControll.GetComponent<ChapterPageControl>();

                // Chapters above 7 are on the second page of the chapter pager; for example
                // chapter 9 opens page 1 and chapter 3 opens page 0.
                if (GameMng.Instance.nCurChapterNum > 7)
                {
                    chapterPageSct.SetPageByTitleText(1);
                }
                else
                {
                    chapterPageSct.SetPageByTitleText(0);
                }
                break;

            case (int)LayerNum.eLayerNum_GameLayer: //인 게임 레이어로 가는 경우
                SoundMngSct.inst.ShotSound(0);
                // The same layer id shows the edit grid in edit mode and the play grid otherwise;
                // only edit mode shows the back button.
                if (bIsEditMode)
                {
                    IngameLayer.SetActive(false);
                    IngameUILayer.SetActive(false);
                    EditLayer.SetActive(true);
                    EditUILayer.SetActive(true);
                    BackBtn.SetActive(true);
                    
                    GameObject EditTouchTrans = GameObject.Find("EditTouchMngObj");
                    EditTouch EditTouchScp = EditTouchTrans.GetComponent<EditTouch>();
                    // The edit touch handler starts each visit with deploy mode off.
                    EditTouchScp.bIsDeployMode = false;
                }
                else {
                    IngameLayer.SetActive(true);
                    IngameUILayer.SetActive(true);
                    EditLayer.SetActive(false);
                    EditUILayer.SetActive(false);
                    BackBtn.SetActive(false);
                }

                MenuLayer.SetActive(false);
                LevelLayer.SetActive(false);
                ChapterLayer.SetActive(false);
                ChapterPageControll.SetActive(false);
                StageStar.SetActive(false);
                BlockSetupLayer.SetActive(false);
                QuestLayer.SetActive(false);

                ShopLayer.SetActive(false);

                PageTitleText.gameObject.SetActive(false);
                break;

            case (int)LayerNum.eLayerNum_Levellayer: //스테이지선택화면으로 가는 경우
                // A locked chapter shows the notice popup and returns before any layer changes.
                if (!CheckIsStageOpen()) {
                    PopupOn_type_c(GameMng.Instance.nCurChapterNum);
                    return;
                }

                SoundMngSct.inst.ShotSound(0);
                // Hides every clear popup and the pause popup, and the pause flag is cleared a few
                // lines below, so the stage screen never opens with game popups still up.
                ClearPopup1.SetActive(false);
                ClearPopup2.SetActive(false);
                ClearPopup3.SetActive(false);
                IngmaePausePopup.SetActive(false);
                
                MenuLayer.SetActive(false);
                IngameLayer.SetActive(false);
                IngameUILayer.SetActive(false);
                LevelLayer.SetActive(true);
                ChapterLayer.SetActive(false);
                ChapterPageControll.SetActive(false);
                EditLayer.SetActive(false);
                EditUILayer.SetActive(false);
                BlockSetupLayer.SetActive(false);
                BackBtn.SetActive(true);
                StageStar.SetActive(true);
                QuestLayer.SetActive(false);

                ShopLayer.SetActive(false);
                RefStageStar();

                GameMng.Instance.m_bIsPause = false;
                AdStart();
                if (!bIsEditMode && LevelLayer.active)
                {
                    StageBtnOpenCheck();
                    // Pages run five per chapter and twenty stages per page. For chapter 2, stage
                    // 45: (2-1)*5 + (44/20) + 1 = 5 + 2 + 1 = 8.
                    int nNowActiveSkinPageNum = (GameMng.Instance.nCurChapterNum - 1) * 5 + ((GameMng.Instance.nCurStageNum- 1) / 20) + 1;
                    PageBlockSkinBoardControler pageControl;
                    pageControl = LevelLayer.transform.Find("PageControl").GetComponent<PageBlockSkinBoardControler>();
                    pageControl.SetPageBlockSkinBoard(nNowActiveSkinPageNum);

                    // The counter reads as collected over total, for example "12/60" when 12
                    // children of BlockSkinObj are active and nMaxBlockCnt is 60.
                    int nCollectCount = GameMng.Instance.GetChildActiveCnt(LevelLayer.transform.Find("PageBlockSkinboardObj").Find("BlockSkinObj"));
                    string strSkinSetRate = nCollectCount.ToString() + "/" + GameMng.Instance.nMaxBlockCnt.ToString();

                    Text blockSkinSetRate = LevelLayer.transform.Find("PageBlockSkinboardObj").Find("SkinSetNumText").GetComponent<Text>();
                    blockSkinSetRate.text = strSkinSetRate;
                }
                PageTitleText.gameObject.SetActive(true);

                break;

            // Edit mode reuses the chapter screen but, unlike the play chapter case, shows no ad,
            // hides the page title and leaves ChapterPageControll as it was.
            case (int)LayerNum.eLayerNum_EditChapter: //에딧 모드로 변경하는 경우
                SoundMngSct.inst.ShotSound(0);
                bIsEditMode = true;
                MenuLayer.SetActive(false);
                IngameLayer.SetActive(false);
                LevelLayer.SetActive(false);
                ChapterLayer.SetActive(true);
                EditLayer.SetActive(false);
                EditUILayer.SetActive(false);
                BlockSetupLayer.SetActive(false);
                BackBtn.SetActive(true);
                StageStar.SetActive(true);
                QuestLayer.SetActive(false);

                ShopLayer.SetActive(false);

                PageTitleText.gameObject.SetActive(false);
                RefStageStar();

                // UIChapterBtn의 RefProgress 실행 ( ChapterBtnInfo의 prog와 yellow 이미지 할당 )
                RefChapterProgress();
                break;

            // The option popup opens on top of the current screen without hiding any layer;
            // onClickOptionBtn then sets its on and off buttons from the saved settings.
            case (int)LayerNum.eLayerNum_Option: //옵션 팝업이 생기는 경우
                SoundMngSct.inst.ShotSound(7);
                OptionPopup.SetActive(!OptionPopup.active);
                onClickOptionBtn();
                break;

            case (int)LayerNum.eLayerNum_BlockSetup: // 블럭 스킨 적용 화면으로 가는 경우
                BlockSetupLayer.SetActive(true);
                BackBtn.SetActive(true);
                StageStar.SetActive(true);
                MenuLayer.SetActive(false);
                IngameLayer.SetActive(false);
                LevelLayer.SetActive(false);
                ChapterLayer.SetActive(false);
                ChapterPageControll.SetActive(false);
                EditLayer.SetActive(false);
                EditUILayer.SetActive(false);
                QuestLayer.SetActive(false);

                ShopLayer.SetActive(false);

                PageTitleText.gameObject.SetActive(true);
                PageTitleText.text = "Block Skin";

                // BlockSetupMng rebuilds its layer on every visit.
                blockSetupMng.InitBlockSetupLayer();
                break;

            case (int)LayerNum.eLayerNum_QuestLayer: // 퀘스트 선택 화면
                QuestLayer.SetActive(true);
                BackBtn.SetActive(true);
                BlockSetupLayer.SetActive(false);
                MenuLayer.SetActive(false);
                IngameLayer.SetActive(false);
                LevelLayer.SetActive(false);
                ChapterLayer.SetActive(false);
                ChapterPageControll.SetActive(false);
                EditLayer.SetActive(false);
                EditUILayer.SetActive(false);
                StageStar.SetActive(false);

                ShopLayer.SetActive(false);

                PageTitleText.gameObject.SetActive(false);


                // The quest layer is filled again each time it is shown.
                UI_QuestController.Instance.Init_QuestLayer();
                break;
            case (int)LayerNum.eLayerNum_ShopLayer: //Shop 화면
                ShopLayer.SetActive(true);
                BackBtn.SetActive(true);

                // The shop is filled right after ShopLayer is switched on, before the other layers
                // are hidden.
                ShopMng.Instance.InitShopLayer();

                BlockSetupLayer.SetActive(false);
                MenuLayer.SetActive(false);
                IngameLayer.SetActive(false);
                LevelLayer.SetActive(false);
                ChapterLayer.SetActive(false);
                ChapterPageControll.SetActive(false);
                EditLayer.SetActive(false);
                EditUILayer.SetActive(false);
                StageStar.SetActive(false);
                QuestLayer.SetActive(false);

                PageTitleText.gameObject.SetActive(true);
                PageTitleText.text = "Shop";
                break;
        }
    }

    /// <summary>
    /// Reads the current chapter number, not a parameter. Chapters 7, 10 and 11 are always locked;
    /// 8, 9 and 12 open once the total clear count reaches their threshold in GameMng; any other
    /// number is open. For example, with a threshold of 100 and 80 clears, chapter 8 returns false.
    /// </summary>
    public bool CheckIsStageOpen() {
        switch (GameMng.Instance.nCurChapterNum)
        {
            case 7:
                return false;

            case 8:
                if (UserMng.Instance.GetAllClearCount() < GameMng.Instance.nDoubleOpenCnt)
                {
                    return false;
                }
                break;

            case 9:
                if (UserMng.Instance.GetAllClearCount() < GameMng.Instance.nFakeOpenCnt)
                {
                    return false;
                }
                break;

            case 10:
                return false;

            case 11:
                return false;

            case 12:
                if (UserMng.Instance.GetAllClearCount() < GameMng.Instance.nUnseenOpenCnt)
                {
                    return false;
                }
                break;

        }

        return true;
    }
    
    /// <summary>
    /// The number of stages still to clear goes into the notice: threshold minus current clears for
    /// chapters 8, 9 and 12, fixed values for 10 and 11, and 0 for 7. Chapters 7, 10 and 11 show
    /// type_b, and the others in the switch show type_c.
    /// </summary>
    public void PopupOn_type_c(int _TargetChapter) {
        int useStarCnt = 0;
        foreach (Transform uiTransform in ExitPopup.transform.Find("PopupType").transform)
        {
            uiTransform.gameObject.SetActive(false);
        }
        ExitPopup.SetActive(true);

        switch (_TargetChapter) {
            case 7:
                ExitPopup.transform.Find("PopupType").Find("type_b").gameObject.SetActive(true);
                break;

            case 8:
                useStarCnt = GameMng.Instance.nDoubleOpenCnt - UserMng.Instance.GetAllClearCount();
                ExitPopup.transform.Find("PopupType").Find("type_c").gameObject.SetActive(true);
                break;

            case 9:
                useStarCnt = GameMng.Instance.nFakeOpenCnt - UserMng.Instance.GetAllClearCount();
                ExitPopup.transform.Find("PopupType").Find("type_c").gameObject.SetActive(true);
                break;

            case 10:
                useStarCnt = 600;
                ExitPopup.transform.Find("PopupType").Find("type_b").gameObject.SetActive(true);
                break;

            case 11:
                useStarCnt = 700;
                ExitPopup.transform.Find("PopupType").Find("type_b").gameObject.SetActive(true);
                break;

            case 12:
                useStarCnt = GameMng.Instance.nUnseenOpenCnt - UserMng.Instance.GetAllClearCount();
                ExitPopup.transform.Find("PopupType").Find("type_c").gameObject.SetActive(true);
                break;
        }

        // The type_c text is written whichever variant is showing; for a threshold of 100 and 80
        // clears it reads "20".
        Text txt = ExitPopup.transform.Find("PopupType").Find("type_c").Find("StarOpenNeedText").GetComponent<Text>();
        txt.text = useStarCnt.ToString();
    }

    /// <summary>
    /// When the target is closed this way the game is unpaused; opening it leaves the pause flag
    /// untouched.
    /// </summary>
    public void onClickSelfActive(GameObject _target)
    {
        if (_target.activeSelf)
            GameMng.Instance.m_bIsPause = false;
        _target.SetActive(!_target.activeSelf);
    }

    /// <summary>
    /// Plays the click sound, then calls Application.Quit, which has no effect in the editor.
    /// </summary>
    public void GameExit()
    {
        SoundMngSct.inst.ShotSound(0);
        Application.Quit();
    }

    public void ExitPopupUnActive() {
        SoundMngSct.inst.ShotSound(0);
        ExitPopup.SetActive(!ExitPopup.active);
    }

    /// <summary>
    /// The star counter shows the player's total number of cleared stages.
    /// </summary>
    void RefStageStar()
    {
        Text txt = StageStar.transform.Find("StarText").GetComponent<Text>();
        string str = UserMng.Instance.GetAllClearCount().ToString();

        txt.text = str;
    }

    public void onClickSetChapterNum(int _nChapterId)
    {
        GameMng.Instance.nCurChapterNum = _nChapterId;
    }

    /// <summary>
    /// The open check runs on GameMng.Instance.nCurChapterNum as it stands on entry, before
    /// _nChapterId is stored, so the current number must already name the chapter, for example
    /// through onClickSetChapterNum.
    /// </summary>
    public void onClickChapterBtn(int _nChapterId)
    {
        if (!CheckIsStageOpen()) {
            return;
        }

        GameMng.Instance.nCurChapterNum = _nChapterId;
        pagingScrollViewController.SetChapterByPage(_nChapterId);
        // Only chapters 1 to 12 get a title; for any other number the text keeps its last value.
        switch (GameMng.Instance.nCurChapterNum)
        {
            case 1:
                PageTitleText.text = "Rookie";
                break;

            case 2:
                PageTitleText.text = "Intermediate";
                break;

            case 3:
                PageTitleText.text = "Advanced";
                break;

            case 4:
                PageTitleText.text = "Expert";
                break;

            case 5:
                PageTitleText.text = "Proficient";
                break;

            case 6:
                PageTitleText.text = "Legend";
                break;

            case 7:
                PageTitleText.text = "Master";
                break;

            case 8:
                PageTitleText.text = "Double";
                break;

            case 9:
                PageTitleText.text = "Fake";
                break;

            case 10:
                PageTitleText.text = "Unconventio";
                break;

            case 11:
                PageTitleText.text = "Sape";
                break;

            case 12:
                PageTitleText.text = "Unseen";
                break;
        }

        // Open and locked states are applied only in play mode; the stage numbers are written in
        // both modes.
        if (!bIsEditMode)
        {
            StageBtnOpenCheck();
        }

        StageBtnNumSetting();
    }

    /// <summary>
    /// Chapter 1 writes slot 0; the current chapter must be between 1 and nMaxChapterNum, or the
    /// index falls outside the array.
    /// </summary>
    public void setCurPage(int _pageIdx)
    {
        m_lstLastPage[GameMng.Instance.nCurChapterNum - 1] = _pageIdx;
    }

    /// <summary>
    /// The map keys join a prefix with the number, so chapter 3, stage 12 uses "ChapterKey3" and
    /// "StageKey12".
    /// </summary>
    public void onClickStageBtn(int _nStageId)
    {
        GameMng.Instance.nCurStageNum = _nStageId;

        //맵 정보가 없을경우 처리
        string chapterKey = "ChapterKey" + GameMng.Instance.nCurChapterNum;
        string stageKey = "StageKey" + GameMng.Instance.nCurStageNum;

        // Makes sure the chapter entry and the stage entry both exist, with empty block tables and
        // zero grid sizes, before the stage is built.
        if (!GameMng.Instance.dtMapInfo.ContainsKey(chapterKey))
        {
            SaveChapterInfo newData = new SaveChapterInfo();
            newData.dtStage = new Dictionary<string, SaveStageInfo>();
            GameMng.Instance.dtMapInfo.Add(chapterKey, newData);
        }

        if (!GameMng.Instance.dtMapInfo[chapterKey].dtStage.ContainsKey(stageKey))
        {
            SaveStageInfo newData = new SaveStageInfo();
            newData.dtBlock = new Dictionary<string, SaveBlock>();
            newData.dtCompleteBlock = new Dictionary<string, SaveCompleteBlockInfo>();
            newData.fMainGridCellSizeX = 0;
            newData.fMainGridCellSizeY = 0;
            newData.nMainGridCellCntX = 0;
            newData.nMainGridCellCntY = 0;
            newData.fDeployGridCellSizeX = 0;
            newData.fDeployGridCellSizeY = 0;
            newData.nDeployGridCellCntX = 0;
            newData.nDeployGridCellCntY = 0;
            newData.fMainGridAddPositionX = 0;
            newData.fMainGridAddPositionY = 0;
            GameMng.Instance.dtMapInfo[chapterKey].dtStage.Add(stageKey, newData);
        }

        //bIsEditMode가 false 이면 일반 스테이지 선택해서 들어가게 됨
        if (!bIsEditMode)
        {
            // The stage is built with a flag saying whether the player has already cleared it.
            GameMng.Instance.CreateStage(UserMng.Instance.GetIsClearTheStage(GameMng.Instance.nCurChapterNum, GameMng.Instance.nCurStageNum), false);
        }
        else
        {
            GameMng.Instance.CreateEditStage();
        }

        RefChapterAndStageText();

        if (!bIsEditMode) {

            // When GameMng.Instance.Mode3Check() is true, the main grid's color alpha is set to
            // zero.
            if (GameMng.Instance.Mode3Check()) {
                GameObject MainBackGridTrans = GameObject.Find("MainBackGrid");
                CustomGrid MainBackGridScp = MainBackGridTrans.GetComponent<CustomGrid>();
                // Check Mode3 grid color a = 0;
                MainBackGridScp.GridColerA_Zero();
            }
        }

    }

    /// <summary>
    /// A stored 0 means the sound is on, so the On button is shown and the Off button hidden.
    /// </summary>
    public void onClickOptionBtn()
    {
        if (UserMng.Instance.m_nIsBgmSound == 0)
        {
            OptionPopup.transform.Find("Option").Find("OptionBgSoundOnBtn").gameObject.SetActive(true);
            OptionPopup.transform.Find("Option").Find("OptionBgSoundOffBtn").gameObject.SetActive(false);
        }
        else {
            OptionPopup.transform.Find("Option").Find("OptionBgSoundOnBtn").gameObject.SetActive(false);
            OptionPopup.transform.Find("Option").Find("OptionBgSoundOffBtn").gameObject.SetActive(true);
        }

        if (UserMng.Instance.m_nIsEffectSound == 0)
        {
            OptionPopup.transform.Find("Option").Find("OptionEffectSoundOnBtn").gameObject.SetActive(true);
            OptionPopup.transform.Find("Option").Find("OptionEffectSoundOffBtn").gameObject.SetActive(false);
        }
        else
        {
            OptionPopup.transform.Find("Option").Find("OptionEffectSoundOnBtn").gameObject.SetActive(false);
            OptionPopup.transform.Find("Option").Find("OptionEffectSoundOffBtn").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Both buttons are flipped first, and the one now showing decides the saved value: On stores
    /// 0, Off stores 1 and stops the music. Switching back on does not restart the music here.
    /// </summary>
    public void onClickOptionBgSound()
    {
        OptionPopup.transform.Find("Option").Find("OptionBgSoundOnBtn").gameObject.SetActive(!OptionPopup.transform.Find("Option").Find("OptionBgSoundOnBtn").gameObject.active);
        OptionPopup.transform.Find("Option").Find("OptionBgSoundOffBtn").gameObject.SetActive(!OptionPopup.transform.Find("Option").Find("OptionBgSoundOffBtn").gameObject.active);

        if (OptionPopup.transform.Find("Option").Find("OptionBgSoundOnBtn").gameObject.active)
        {
            UserMng.Instance.m_nIsBgmSound = 0;
        }
        else {
            UserMng.Instance.m_nIsBgmSound = 1;
            SoundMngSct.inst.StopBGM();
        }

        UserMng.Instance.SoundDataSave();
    }

    /// <summary>
    /// Same flip-then-read order as the music toggle; this one also sets the sound manager's effect
    /// flag directly, so the change applies at once.
    /// </summary>
    public void onClickOptionEffectSound()
    {
        OptionPopup.transform.Find("Option").Find("OptionEffectSoundOnBtn").gameObject.SetActive(!OptionPopup.transform.Find("Option").Find("OptionEffectSoundOnBtn").gameObject.active);
        OptionPopup.transform.Find("Option").Find("OptionEffectSoundOffBtn").gameObject.SetActive(!OptionPopup.transform.Find("Option").Find("OptionEffectSoundOffBtn").gameObject.active);

        if (OptionPopup.transform.Find("Option").Find("OptionEffectSoundOnBtn").gameObject.active)
        {
            UserMng.Instance.m_nIsEffectSound = 0;
            SoundMngSct.inst.m_bIsEffectSound = true;
        }
        else
        {
            UserMng.Instance.m_nIsEffectSound = 1;
            SoundMngSct.inst.m_bIsEffectSound = false;
        }

        UserMng.Instance.SoundDataSave();
    }

    public void onClickOptionExit() { 
        SoundMngSct.inst.ShotSound(0);
        OptionPopup.SetActive(!OptionPopup.active);
    }

    /// <summary>
    /// Writes "chapter-stage" into the edit or play UI, depending on the mode, for example "3-12".
    /// </summary>
    public void RefChapterAndStageText()
    {
        GameObject chapterAndStageText = null;

        if (bIsEditMode)
        {
            chapterAndStageText = EditUILayer.transform.Find("UI_Chapter_Stage").gameObject;
        }
        else
        {
            chapterAndStageText = IngameUILayer.transform.Find("UI_Chapter_Stage").gameObject;
        }

        int nTempChapterNum = GameMng.Instance.nCurChapterNum;
        int nTempStageNum = GameMng.Instance.nCurStageNum;

        string strChapterStage = nTempChapterNum + "-" + nTempStageNum;
        Text chapterAndStageTextUI = chapterAndStageText.GetComponent<Text>();
        chapterAndStageTextUI.text = strChapterStage;
    }

    public void touchToTitleButton()
    {
        GameObject titleButton = GameObject.Find("TitleButton");
    }

    /// <summary>
    /// Numbers every stage button in scene order across all page groups, writing the same number
    /// into the Open and BlockOpen texts. With two groups of 20 buttons the labels run from 1 to
    /// 40.
    /// </summary>
    void StageBtnNumSetting()
    {
        //LevelContentGroup에서 ChapFreeBtnInfo를 가져오고 여기에 Text 정보를 챕터 내부 인덱스 번호로 바꾼다.
        // ChapFreeBtnInfo가 Open인 녀석

        int i = 1;

        //레벨 버튼들을 가져온다.
        GameObject levelCntGroupTrans = GameObject.Find("LevelContentGroup");
        //레벨 버튼들을 돌면서 레벨 번호를 적용
        foreach (Transform trans in levelCntGroupTrans.transform)
        {
            foreach (Transform btnInfo in trans.transform)
            {
                // 오픈 되어 있는 레벨일때
                GameObject btnOpenObject = btnInfo.Find("Open").gameObject;
                Transform btnOpenInfoTrans = btnOpenObject.transform.Find("Text");
                Text txtOpenNum = btnOpenInfoTrans.GetComponent<Text>();
                txtOpenNum.text = "" + i;
                txtOpenNum.fontSize = 25;
                // 블럭 배경이 없이 레벨 번호만 보이는 레벨일때
                GameObject blockOpenObject = btnInfo.Find("BlockOpen").gameObject;
                Transform blockOpenInfoTrans = blockOpenObject.transform.Find("Text");
                Text txtBlockOpenNum = blockOpenInfoTrans.GetComponent<Text>();
                txtBlockOpenNum.text = "" + i;
                txtBlockOpenNum.fontSize = 25;

                i += 1;
            }
        }
    }

    /// <summary>
    /// The counter i is the button's position across all page groups and serves as its stage
    /// number. Each button is first set by its clear state, and then the button whose position
    /// matches the next playable stage is opened again.
    /// </summary>
    void StageBtnOpenCheck()
    {
        //LevelContentGroup에서 ChapFreeBtnInfo를 가져오고 여기에 Text 정보를 챕터 내부 인덱스 번호로 바꾼다.
        // ChapFreeBtnInfo가 Open인 녀석

        int nCurrentChapter = GameMng.Instance.nCurChapterNum;

        //레벨 버튼들을 가져온다.
        GameObject levelCntGroupTrans = GameObject.Find("LevelContentGroup");
        int i = 1;
        //레벨 버튼들을 돌면서 레벨 번호를 적용
        foreach (Transform Trans in levelCntGroupTrans.transform)
        {
            foreach (Transform btnInfo in Trans.transform)
            {
                Button btn = btnInfo.GetComponent<Button>();

                // The background tint is set on both open versions before any state is chosen.
                SetChapterByStageBtnBackColor(btnInfo.transform.Find("Open"));
                SetChapterByStageBtnBackColor(btnInfo.transform.Find("BlockOpen"));

                //시작 레벨일 경우를 강제로 체크해줌
                if (i == 1)
                {
                    btn.interactable = true;
                    btnInfo.transform.Find("Open").gameObject.SetActive(true);
                    btnInfo.transform.Find("Close").gameObject.SetActive(false);

                    if (UserMng.Instance.GetIsClearTheStage(nCurrentChapter, i)){
                        btnInfo.transform.Find("Open").Find("StarImg").gameObject.SetActive(true);
                        btnInfo.transform.Find("Open").Find("Clear").gameObject.SetActive(true);
                    }
                    else
                    {
                        btnInfo.transform.Find("Open").Find("StarImg").gameObject.SetActive(false);
                        btnInfo.transform.Find("Open").Find("Clear").gameObject.SetActive(false);
                    }
                    i += 1;
                    continue;
                }

                //data에 스테이지 클리어 정보가 있을때
                if (UserMng.Instance.GetIsClearTheStage(nCurrentChapter, i))
                {
                    btn.interactable = true;
                    btnInfo.transform.Find("Open").gameObject.SetActive(true);
                    btnInfo.transform.Find("Open").Find("StarImg").gameObject.SetActive(true);
                    btnInfo.transform.Find("Open").Find("Clear").gameObject.SetActive(true);
                    btnInfo.transform.Find("Close").gameObject.SetActive(false);
                    btnInfo.transform.Find("BlockClose").gameObject.SetActive(false);
                    btnInfo.transform.Find("BlockOpen").gameObject.SetActive(false);
                }
                //data에 스테이지 클리어 정보가 없을때
                else
                {
                    // An uncleared stage starts as Close and then gets a variant. Position 9 of
                    // each group of 20 uses BlockClose, and position 10 shows the hint mark. In
                    // bands of five, even bands use BlockClose for odd numbers and odd bands use
                    // it for even numbers, and every multiple of 5 uses BlockClose. For example, 3
                    // and 8 use BlockClose, 4 and 7 stay plain Close, and 10 shows a hint.
                    btn.interactable = false;
                    btnInfo.transform.Find("Open").gameObject.SetActive(false);
                    btnInfo.transform.Find("Close").gameObject.SetActive(true);
                    btnInfo.transform.Find("BlockOpen").gameObject.SetActive(false);
                    if (i % 20 == 9)
                    {
                        btnInfo.transform.Find("Close").Find("Hint").gameObject.SetActive(false);
                        btnInfo.transform.Find("Close").Find("Lock").gameObject.SetActive(false);
                        btnInfo.transform.Find("Close").gameObject.SetActive(false);
                        btnInfo.transform.Find("BlockClose").gameObject.SetActive(true);
                    }
                    else if (i % 20 == 10)
                    {
                        btnInfo.transform.Find("Close").Find("Hint").gameObject.SetActive(true);
                        btnInfo.transform.Find("Close").Find("Lock").gameObject.SetActive(false);
                    }
                    else if((i/5) % 2 == 0)
                    {
                        if (i % 2 == 1)
                        {
                            btnInfo.transform.Find("Close").Find("Hint").gameObject.SetActive(false);
                            btnInfo.transform.Find("Close").Find("Lock").gameObject.SetActive(false);
                            btnInfo.transform.Find("Close").gameObject.SetActive(false);
                            btnInfo.transform.Find("BlockClose").gameObject.SetActive(true);
                        }
                        if (i % 5 == 0)
                        {
                            btnInfo.transform.Find("Close").Find("Hint").gameObject.SetActive(false);
                            btnInfo.transform.Find("Close").Find("Lock").gameObject.SetActive(false);
                            btnInfo.transform.Find("Close").gameObject.SetActive(false);
                            btnInfo.transform.Find("BlockClose").gameObject.SetActive(true);
                        }
                    }
                    else if ((i / 5) % 2 == 1)
                    {
                        if (i % 2 == 0)
                        {
                            btnInfo.transform.Find("Close").Find("Hint").gameObject.SetActive(false);
                            btnInfo.transform.Find("Close").Find("Lock").gameObject.SetActive(false);
                            btnInfo.transform.Find("Close").gameObject.SetActive(false);
                            btnInfo.transform.Find("BlockClose").gameObject.SetActive(true);
                        }
                        if (i % 5 == 0)
                        {
                            btnInfo.transform.Find("Close").Find("Hint").gameObject.SetActive(false);
                            btnInfo.transform.Find("Close").Find("Lock").gameObject.SetActive(false);
                            btnInfo.transform.Find("Close").gameObject.SetActive(false);
                            btnInfo.transform.Find("BlockClose").gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        btnInfo.transform.Find("Close").Find("Hint").gameObject.SetActive(false);
                        btnInfo.transform.Find("Close").Find("Lock").gameObject.SetActive(true);
                    }
                }

                //데이터상 현재 오픈된 레벨체크
                int nCLCnt = UserMng.Instance.GetClearLastStagePlus1(nCurrentChapter);
                // The final stage opens only when that value equals nMaxStageNum, and it always
                // uses the plain Open version.
                if (i == GameMng.Instance.nMaxStageNum)
                {
                    if (nCLCnt == GameMng.Instance.nMaxStageNum)
                    {
                        btn.interactable = true;
                        btnInfo.transform.Find("Open").gameObject.SetActive(true);
                        btnInfo.transform.Find("Open").Find("StarImg").gameObject.SetActive(false);
                        btnInfo.transform.Find("Open").Find("Clear").gameObject.SetActive(false);
                        btnInfo.transform.Find("Close").gameObject.SetActive(false);
                        btnInfo.transform.Find("BlockClose").gameObject.SetActive(false);
                    }
                }
                else if (nCLCnt == i)
                {
                    btn.interactable = true;                    
                    if (i % 20 == 9)
                    {
                        btnInfo.transform.Find("Close").Find("Hint").gameObject.SetActive(false);
                        btnInfo.transform.Find("Close").Find("Lock").gameObject.SetActive(false);
                        btnInfo.transform.Find("Close").gameObject.SetActive(false);
                        btnInfo.transform.Find("BlockClose").gameObject.SetActive(false);
                        btnInfo.transform.Find("BlockOpen").gameObject.SetActive(true);
                        btnInfo.transform.Find("BlockOpen").Find("Hint").gameObject.SetActive(false);
                        btnInfo.transform.Find("BlockOpen").Find("Back2").gameObject.SetActive(true);
                    }
                    else if (i % 20 == 10)
                    {
                        btnInfo.transform.Find("Close").Find("Hint").gameObject.SetActive(false);
                        btnInfo.transform.Find("Close").Find("Lock").gameObject.SetActive(false);
                        btnInfo.transform.Find("BlockOpen").gameObject.SetActive(true);
                        btnInfo.transform.Find("BlockOpen").Find("Hint").gameObject.SetActive(true);
                        btnInfo.transform.Find("BlockOpen").Find("Back2").gameObject.SetActive(false);
                    }
                    else if ((i / 5) % 2 == 0)
                    {
                        if (i % 2 == 1)
                        {
                            btnInfo.transform.Find("Close").Find("Hint").gameObject.SetActive(false);
                            btnInfo.transform.Find("Close").Find("Lock").gameObject.SetActive(false);
                            btnInfo.transform.Find("Close").gameObject.SetActive(false);
                            btnInfo.transform.Find("BlockClose").gameObject.SetActive(false);
                            btnInfo.transform.Find("BlockOpen").gameObject.SetActive(true);
                            btnInfo.transform.Find("BlockOpen").Find("Hint").gameObject.SetActive(false);
                            btnInfo.transform.Find("BlockOpen").Find("Back2").gameObject.SetActive(true);
                        }
                        else if (i % 5 == 0)
                        {
                            btnInfo.transform.Find("Close").Find("Hint").gameObject.SetActive(false);
                            btnInfo.transform.Find("Close").Find("Lock").gameObject.SetActive(false);
                            btnInfo.transform.Find("Close").gameObject.SetActive(false);
                            btnInfo.transform.Find("BlockClose").gameObject.SetActive(false);
                            btnInfo.transform.Find("BlockOpen").gameObject.SetActive(true);
                            btnInfo.transform.Find("BlockOpen").Find("Hint").gameObject.SetActive(false);
                            btnInfo.transform.Find("BlockOpen").Find("Back2").gameObject.SetActive(true);
                        }
                        else
                        {
                            btnInfo.transform.Find("Open").gameObject.SetActive(true);
                            btnInfo.transform.Find("Open").Find("StarImg").gameObject.SetActive(false);
                            btnInfo.transform.Find("Open").Find("Clear").gameObject.SetActive(false);
                            btnInfo.transform.Find("Close").gameObject.SetActive(false);
                            btnInfo.transform.Find("BlockClose").gameObject.SetActive(false);
                        }
                    }
                    else if ((i / 5) % 2 == 1)
                     {
                        if (i % 2 == 0)
                        {
                            btnInfo.transform.Find("Close").Find("Hint").gameObject.SetActive(false);
                            btnInfo.transform.Find("Close").Find("Lock").gameObject.SetActive(false);
                            btnInfo.transform.Find("Close").gameObject.SetActive(false);
                            btnInfo.transform.Find("BlockClose").gameObject.SetActive(false);
                            btnInfo.transform.Find("BlockOpen").gameObject.SetActive(true);
                            btnInfo.transform.Find("BlockOpen").Find("Hint").gameObject.SetActive(false);
                            btnInfo.transform.Find("BlockOpen").Find("Back2").gameObject.SetActive(true);
                        }
                        else if (i % 5 == 0)
                        {
                            btnInfo.transform.Find("Close").Find("Hint").gameObject.SetActive(false);
                            btnInfo.transform.Find("Close").Find("Lock").gameObject.SetActive(false);
                            btnInfo.transform.Find("Close").gameObject.SetActive(false);
                            btnInfo.transform.Find("BlockClose").gameObject.SetActive(false);
                            btnInfo.transform.Find("BlockOpen").gameObject.SetActive(true);
                            btnInfo.transform.Find("BlockOpen").Find("Hint").gameObject.SetActive(false);
                            btnInfo.transform.Find("BlockOpen").Find("Back2").gameObject.SetActive(true);
                        }
                        else
                        {
                            btnInfo.transform.Find("Open").gameObject.SetActive(true);
                            btnInfo.transform.Find("Open").Find("StarImg").gameObject.SetActive(false);
                            btnInfo.transform.Find("Open").Find("Clear").gameObject.SetActive(false);
                            btnInfo.transform.Find("Close").gameObject.SetActive(false);
                            btnInfo.transform.Find("BlockClose").gameObject.SetActive(false);
                        }
                    }
                   
                }

                i += 1; 
            }
        }
    }
    
    /// <summary>
    /// Shows an interstitial ad through AdMngScp; the chapter screen and the stage select screen
    /// both call it when they open.
    /// </summary>
    public void AdStart() {
        AdMngScp.Instance.Show_Interstitial();
    }

    /// <summary>
    /// Chapters 1 to 5 each turn on one of the five backgrounds; for other chapters the backgrounds
    /// keep their last state.
    /// </summary>
    void SetChapterByStageBtnBackColor(Transform _TargetBtn) {
        switch (GameMng.Instance.nCurChapterNum)
        {
            case 1:
                _TargetBtn.Find("Easy").gameObject.SetActive(true);
                _TargetBtn.Find("Normal").gameObject.SetActive(false);
                _TargetBtn.Find("Hard").gameObject.SetActive(false);
                _TargetBtn.Find("Legend").gameObject.SetActive(false);
                _TargetBtn.Find("Master").gameObject.SetActive(false);
                break;

            case 2:
                _TargetBtn.Find("Easy").gameObject.SetActive(false);
                _TargetBtn.Find("Normal").gameObject.SetActive(true);
                _TargetBtn.Find("Hard").gameObject.SetActive(false);
                _TargetBtn.Find("Legend").gameObject.SetActive(false);
                _TargetBtn.Find("Master").gameObject.SetActive(false);
                break;

            case 3:
                _TargetBtn.Find("Easy").gameObject.SetActive(false);
                _TargetBtn.Find("Normal").gameObject.SetActive(false);
                _TargetBtn.Find("Hard").gameObject.SetActive(true);
                _TargetBtn.Find("Legend").gameObject.SetActive(false);
                _TargetBtn.Find("Master").gameObject.SetActive(false);
                break;

            case 4:
                _TargetBtn.Find("Easy").gameObject.SetActive(false);
                _TargetBtn.Find("Normal").gameObject.SetActive(false);
                _TargetBtn.Find("Hard").gameObject.SetActive(false);
                _TargetBtn.Find("Legend").gameObject.SetActive(true);
                _TargetBtn.Find("Master").gameObject.SetActive(false);
                break;

            case 5:
                _TargetBtn.Find("Easy").gameObject.SetActive(false);
                _TargetBtn.Find("Normal").gameObject.SetActive(false);
                _TargetBtn.Find("Hard").gameObject.SetActive(false);
                _TargetBtn.Find("Legend").gameObject.SetActive(false);
                _TargetBtn.Find("Master").gameObject.SetActive(true);
                break;
        }

       
    }

    /// <summary>
    /// Lets a UI event hide any object passed to it.
    /// </summary>
    public void onClick_SetObjectActiveFalse(GameObject _activeObj) {
        _activeObj.SetActive(false);
    }

    public void onClick_SetObjectActiveTrue(GameObject _activeObj)
    {
        _activeObj.SetActive(true);
    }

    /// <summary>
    /// Closes the exit popup and opens a fixed store page in the external browser.
    /// </summary>
    public void onClick_MoreGames() {
        SoundMngSct.inst.ShotSound(4);

        ExitPopup.SetActive(false);
        Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
    }

    /// <summary>
    /// Closes the exit popup and opens the link given by the banner button that was pressed.
    /// </summary>
    public void onClick_TelvirixMoreGames(string _strURL)
    {
        SoundMngSct.inst.ShotSound(4);

        ExitPopup.SetActive(false);
        Application.OpenURL(_strURL);
    }

    /// <summary>
    /// Five hints are granted as soon as the link is opened, with no check of what happens there;
    /// the shop entry is then hidden and the flag saved.
    /// </summary>
    public void onClick_TelvirixFacebook_HintPlues(string _strURL)
    {
        SoundMngSct.inst.ShotSound(4);

        ExitPopup.SetActive(false);
        Application.OpenURL(_strURL);

        //UI 연결 처리
        UserMng.Instance.InappHintPlus(5);

        ShopLayer.transform.Find("FacebookBonus").gameObject.SetActive(false);

        string strFbInfoKey = "ApxFacebookHintPlus";

        // true 라면 이미 쿠폰을 사용한 것 -> 쿠폰은 한계정당 1개만 제공됨
        PlayerPrefs.SetInt(strFbInfoKey, 1);
        // PlayerPrefs.Save writes to disk at once, instead of waiting for the application to quit.
        PlayerPrefs.Save(); // PlayerPref의 저장을 시각을 자유롭게 하고 싶을경우에 사용!
    }

    /// <summary>
    /// Calls RefProgress on the ChapterBtnInfo of every chapter button under each page of the
    /// chapter scroll view.
    /// </summary>
    public void RefChapterProgress()
    {
        Transform pageTitle = ChapterLayer.transform.Find("ChapterScrollLayer").Find("LevelContentGroup");

        foreach (Transform pageObj in pageTitle){

            foreach (Transform chapterObj in pageObj.transform)
            {
                UIChapterBtn currentBtnStatus = chapterObj.Find("ChapterBtnInfo").GetComponent<UIChapterBtn>();
                currentBtnStatus.RefProgress();
            }
        }

    }

    /// <summary>
    /// When entered from a stack of menu, chapter, level and game: onIngameExit leaves menu,
    /// chapter, level; onBackBtn leaves menu, chapter; onChangeBtn pushes level again when the
    /// chapter is open; the two removals then leave only menu.
    /// </summary>
    public void onClickGoChapter() {
        onIngameExit();
        onBackBtn();
        onChangeBtn((int)LayerNum.eLayerNum_Levellayer);

        linkedLayerDepth.RemoveLast();
        linkedLayerDepth.RemoveLast();

        // When the clear total exactly equals a chapter's unlock threshold, that newly opened
        // chapter is selected at once.
        if (UserMng.Instance.GetAllClearCount() == GameMng.Instance.nDoubleOpenCnt)
        {
            onClickChapterBtn(8);
        }
        if (UserMng.Instance.GetAllClearCount() == GameMng.Instance.nFakeOpenCnt)
        {
            onClickChapterBtn(9);
        }
        else if (UserMng.Instance.GetAllClearCount() == GameMng.Instance.nUnseenOpenCnt)
        {
            onClickChapterBtn(12);
        }


        // The go-to-chapter popup is closed, and the remaining BlockMng children are destroyed
        // after the screen change.
        GoChapterPopup.gameObject.SetActive(false);

        // BlockMog Object를 가져온다.
        GameObject blockMngSkinTrans = GameObject.Find("BlockMng");
        // BlockMog에 들어가있는 Block Object들을 전부 파괴 시킨다.
        foreach (Transform blockMngSkin in blockMngSkinTrans.transform)
        {
            Destroy(blockMngSkin.gameObject);
        }
    }

    /// <summary>
    /// Shows the Google Play Games achievements screen through the GpgsMng singleton.
    /// </summary>
    public void onClickGoogleAchivment() {
        Singleton<GpgsMng>.GetInstance.ShowAchievement();
    }

    /// <summary>
    /// Both toggles must be on; otherwise the press does nothing and the popup stays open.
    /// </summary>
    public void onClickTermsOkBtn() {
        Toggle Toggle_1 = TELVIRIX_TermsPopup.transform.Find("Base").Find("Toggle_1").GetComponent<Toggle>();
        Toggle Toggle_2 = TELVIRIX_TermsPopup.transform.Find("Base").Find("Toggle_2").GetComponent<Toggle>();

        if (Toggle_1.isOn)
        {
            if (Toggle_2.isOn)
            {
                TELVIRIX_TermsPopup.SetActive(false);
                string strTerms_key = "ApxTermsSign";

                // true 라면 이미 약관에 동의한 것
                PlayerPrefs.SetInt(strTerms_key, 1);
                PlayerPrefs.Save(); // PlayerPref의 저장을 시각을 자유롭게 하고 싶을경우에 사용!
            }
        }
    }

    /// <summary>
    /// Opens the terms of use page in the external browser.
    /// </summary>
    public void onClick_TelvirixService()
    {
        Application.OpenURL("http://policy-site.example/policy/terms_of_use_kr.html");
    }

    /// <summary>
    /// Opens the privacy policy page in the external browser.
    /// </summary>
    public void onClick_TelvirixPersonal()
    {
        Application.OpenURL("http://policy-site.example/policy/privacy_policy_kr.html");
    }
}

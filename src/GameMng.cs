/*
 * Holds the current chapter and stage and the loaded map data in a lazily created shared instance,
 * and builds the play and edit scenes from that data. GameMngInit must run before the stage
 * builders: it creates dtMapInfo, asks DataInOutMng to load into it, and creates CheckHintList.
 * CreateStage and CreateEditStage look up the stage record under keys built from nCurChapterNum
 * and nCurStageNum. They then find the grids and the block manager by object name and instantiate
 * one Spine prefab per piece, grouping the pieces under a new parent object per block. The
 * remaining methods map numbers to grid scales, stage indices and display names.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;



public class GameMng
{
    /// <summary>
    /// Current chapter and stage, both starting at 1. CreateStage, CreateEditStage and Mode3Check
    /// build dictionary keys from them, so chapter 3 stage 7 reads
    /// dtMapInfo["ChapterKey3"].dtStage["StageKey7"].
    /// </summary>
    public int nCurChapterNum = 1;
    public int nCurStageNum = 1;

    /// <summary>
    /// nMaxStageNum is the per-chapter stride in GetChapterPlusStageNum. nMaxBlockCnt is the amount
    /// added for each full 20 clears in GetClearStageNumByBlockSkinCnt.
    /// </summary>
    public int  nMaxChapterNum  = 12;
    public int  nMaxStageNum    = 100;
    public int  nMaxBlockCnt    = 12;

    public int m_nMaxBlockSkinSetNum = 36;

    /// <summary>
    /// Chapters keyed "ChapterKey" plus number, each holding stages keyed "StageKey" plus number.
    /// This is null until GameMngInit creates it, and CreateEditStage adds empty chapter and stage
    /// entries when they are missing.
    /// </summary>
    public Dictionary<string, SaveChapterInfo> dtMapInfo;

    public bool m_bIsPause;
    public bool m_bIsRestart;

    public bool m_bisBlockSkinEffect;

    /// <summary>
    /// Mode3Check subtracts this from the main grid's cell total; this class never assigns it.
    /// </summary>
    public int  nMainGridActiveFalseCnt;

    public int  nDoubleOpenCnt = 300;
    public int  nFakeOpenCnt   = 400;
    public int  nUnseenOpenCnt = 500;
    /// <summary>
    /// Mode3Check sets this to 3 when it returns true and to 0 when it returns false.
    /// </summary>
    public int  nGameMode;

    public float           fApxHintTime;
    /// <summary>
    /// CreateStage appends the group number of each block it builds with _bIsClearDeploy true; only
    /// GameMngInit replaces the list with an empty one.
    /// </summary>
    public List<int>       CheckHintList;

    //싱글톤
    static private GameMng _instance = null;
    /// <summary>
    /// Created with new on first access rather than found in the scene, so its dictionaries and
    /// lists stay null until GameMngInit runs.
    /// </summary>
    static public GameMng Instance
    {
       get
        {
            if (_instance == null)
            {
                _instance = new GameMng();

                if (_instance==null)
                {
                    Debug.LogError(" Not GameMng Instance");
                }
                        
            }
            return _instance;
        }
    }


    /// <summary>
    /// dtMapInfo is created before DataLoad2 is called, so the load starts from an empty
    /// dictionary. Calling this again discards the loaded map data and any queued hint groups.
    /// </summary>
    public void GameMngInit()
    {
        dtMapInfo = new Dictionary<string, SaveChapterInfo>();
        DataInOutMng.Instance.DataLoad2();

        CheckHintList = new List<int>();
    }

    /// <summary>
    /// Tests bands from the highest down and returns a fixed scale for the first band fDeployScale
    /// reaches. The middle bands give a larger value only when the screen is strictly wider than
    /// 720 and strictly taller than 1280. For example, 0.47 falls in the 0.45 band and gives 0.9 on
    /// a 1080x1920 screen but 0.66 on 720x1280. Values below 0.25 return 0.
    /// </summary>
    public float GetDeployGridScaleByAdViewPosy(float fDeployScale)
    {
        float fScale = 0f;
        // At 0.65 and above the result is 0.5 whatever the screen size.
        if (fDeployScale >= 0.65f)
        {
            fScale = 0.5f;
        }
        else if (fDeployScale >= 0.55f)
        {
            if (Screen.width > 720 && Screen.height > 1280)
            {
                fScale = 0.9f;
            }
            else
            {
                fScale = 0.55f;
            }
        }
        else if (fDeployScale >= 0.5f)
        {
            if (Screen.width > 720 && Screen.height > 1280)
            {
                fScale = 0.85f;
            }
            else
            {
                fScale = 0.65f;
            }
        }
        else if(fDeployScale >= 0.45f)
        {
            if (Screen.width > 720 && Screen.height > 1280)
            {
                fScale = 0.9f;
            }
            else
            {
                fScale = 0.66f;
            }
        }
        else if (fDeployScale >= 0.4f)
        {
            if (Screen.width > 720 && Screen.height > 1280)
            {
                fScale = 0.9f;
            }
            else
            {
                fScale = 0.75f;
            }
        }
        else if (fDeployScale >= 0.35f)
        {
            if (Screen.width > 720 && Screen.height > 1280)
            {
                fScale = 0.95f;
            }
            else
            {
                fScale = 0.72f;
            }
        }
        else if (fDeployScale >= 0.3f)
        {
            if (Screen.width > 720 && Screen.height > 1280)
            {
                fScale = 0.9f;
            }
            else
            {
                fScale = 0.7f;
            }
        }
        else if (fDeployScale >= 0.25f)
        {
            // The lowest band ignores the screen size.
            fScale = 0.36f;
        }
        return fScale;
    }

    /// <summary>
    /// GameObject.Find returns null when no active object named MainBackGrid exists, and the
    /// foreach would then throw NullReferenceException.
    /// </summary>
    public bool Mode1Check()
    {
        int nChildCnt = 0;
        int nActCnt   = 0;

        GameObject objMainGrid = GameObject.Find("MainBackGrid");

        foreach (Transform child in objMainGrid.transform)
        {
            if (child.gameObject.activeSelf == true)
            {
                nActCnt++;
            }

            nChildCnt++;
        }

        if (nChildCnt >= nActCnt)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Sums the piece counts of the completed groups that the BlockMng children with a BlockInfo
    /// belong to, then compares that sum with the main grid's cell count minus
    /// nMainGridActiveFalseCnt. For example, on a 6x5 grid with 2 inactive cells the target is 28.
    /// A sum of 27 sets nGameMode to 3 and returns true, while 28 sets it to 0 and returns false. A
    /// group is counted once for each child that carries its number.
    /// </summary>
    public bool Mode3Check()
    {
        string strChapterKey = "ChapterKey" + Instance.nCurChapterNum;
        string strStageKey = "StageKey" + Instance.nCurStageNum;
        // Throws KeyNotFoundException when the current chapter or stage has no entry in dtMapInfo.
        SaveStageInfo stageInfo = Instance.dtMapInfo[strChapterKey].dtStage[strStageKey];

        int nBlockCnt = 0;

        GameObject objBlockMng = GameObject.Find("BlockMng");
        foreach (Transform child in objBlockMng.transform)
        {
            BlockInfo blockInfo = child.GetComponent<BlockInfo>();
            if (blockInfo != null)
            {
                string strBlockKey = "ComGroupBlock" + blockInfo.nBlockGroupNum;
                if (stageInfo.dtCompleteBlock.ContainsKey(strBlockKey) == true)
                {
                    nBlockCnt += stageInfo.dtCompleteBlock[strBlockKey].ltBlockPirece.Count;    
                }
            }
        }

        int nChildCnt = 0;
        int nActCnt = 0;

        GameObject objMainGrid = GameObject.Find("MainBackGrid");
        CustomGrid mainCustomGrid = objMainGrid.GetComponent<CustomGrid>();

        // The cell total comes from the grid's configured width and height counts, not from its
        // child objects.
        int nAllCnt = mainCustomGrid.Cell_WidthCnt * mainCustomGrid.Cell_HeightCnt;

        foreach (Transform child in objMainGrid.transform)
        {
            if (child.gameObject.activeSelf == true)
            {
                nActCnt++;
            }

            nChildCnt++;
        }

        nActCnt = Instance.nMainGridActiveFalseCnt;


        if ( nBlockCnt < nAllCnt - nActCnt )
        {
            nGameMode = 3;
            return true;
        }
        else
        {
            nGameMode = 0;
            return false;
        }
    }

    /// <summary>
    /// Rebuilds both play grids and spawns every block of the current stage. With _bIsClearDeploy
    /// true, a block whose group has a completed record is placed on the main grid cells stored in
    /// dtCompleteBlock. Any other block is laid out on the standby grid with its pieces hidden, and
    /// every block's group number is added to CheckHintList. With _bIsClearDeploy false, every
    /// block goes to the standby grid and its parent is moved to the saved world position. Finally
    /// the hint count label is refreshed from UserMng.
    /// </summary>
    public void CreateStage(bool _bIsClearDeploy, bool _bIsRestart = false)
    {
        GameObject BlockMng         = GameObject.Find("BlockMng");
        GameBlockMng gameBlockMng   = BlockMng.GetComponent<GameBlockMng>();

        GameObject objMainBackGrid  = GameObject.Find("MainBackGrid");
        CustomGrid MainGrid         = objMainBackGrid.GetComponent<CustomGrid>();

        GameObject objStandbyGrid   = GameObject.Find("StandbyGrid");
        CustomGrid DeployGrid       = objStandbyGrid.GetComponent<CustomGrid>();

        string strChapterKey      = "ChapterKey" + nCurChapterNum;
        string strStageKey     = "StageKey" + nCurStageNum;

        // Throws KeyNotFoundException when the current chapter or stage has no entry.
        SaveStageInfo stageInfo = dtMapInfo[strChapterKey].dtStage[strStageKey];

        // Both grids must be recreated before the block loop, because every piece below is
        // positioned from a GridCell transform.
        DeployGrid.deleteGrid(true);
        MainGrid.CreateDataGrid(true, true, _bIsRestart, false);
        DeployGrid.CreateDataGrid(true, false);

        // One parent object per saved block. Its pieces become its children, so moving the parent
        // moves the whole block.
        foreach (string strKeyValue in stageInfo.dtBlock.Keys)
        {
            GameObject obCurBlock = new GameObject();
            obCurBlock.transform.parent = BlockMng.transform;


            double tmpPositionX = stageInfo.dtBlock[strKeyValue].wPositionX;
            double tmpPositionY = stageInfo.dtBlock[strKeyValue].wPositionY;

            // PuzzleBluckInfo receives the saved position in vecFirstPos at the end of this
            // iteration.
            obCurBlock.AddComponent<PuzzleBluckInfo>();
            PuzzleBluckInfo puzzleBlockInfo = obCurBlock.GetComponent<PuzzleBluckInfo>();
            Vector3 tmpPos = new Vector3((float)tmpPositionX, (float)tmpPositionY, 1);


            obCurBlock.AddComponent<BlockInfo>();
            BlockInfo obCurBlockInfo = obCurBlock.GetComponent<BlockInfo>();


            // When false, the block is marked unchecked; when true, bIsChecked keeps the
            // component's default.
            if ( ! _bIsClearDeploy)
            {
                obCurBlockInfo.bIsChecked = false;
            }


            // The smallest piece column and row let the block be packed into the lowest standby
            // cells. Pieces at (4,2), (5,2) and (5,3) land in cells (0,0), (1,0) and (1,1). If
            // every coordinate is 100 or more, the minimum stays at 100.
            int minX = 100;
            int minY = 100;

            for (int nBlockSetIndexVal = 0; nBlockSetIndexVal < stageInfo.dtBlock[strKeyValue].ltBlockPirece.Count; nBlockSetIndexVal++)
            {
                int tmpGridIndexX = stageInfo.dtBlock[strKeyValue].ltBlockPirece[nBlockSetIndexVal].nPointX;
                int tmpGridIndexY = stageInfo.dtBlock[strKeyValue].ltBlockPirece[nBlockSetIndexVal].nPointY;

                if (minX > tmpGridIndexX)
                {
                    minX = tmpGridIndexX;
                }

                if (minY > tmpGridIndexY)
                {
                    minY = tmpGridIndexY;
                }
            }


            for (int nBlockSetIndexVal = 0;  nBlockSetIndexVal< stageInfo.dtBlock[strKeyValue].ltBlockPirece.Count; nBlockSetIndexVal++ )
            {
                // The skin comes from the user's selected skin number padded to two digits, so 7
                // gives face_07. The animation name comes from the piece record.
                string strSkinName  = string.Format("face_{0:D2}", UserMng.Instance.m_nUserBlockSkin);
                string strAniName   = stageInfo.dtBlock[strKeyValue].ltBlockPirece[nBlockSetIndexVal].aniName;

                GameObject objPieceBlock = null ;


                int tmpGridIndexX = 0;
                int tmpGridIndexY = 0;

                // Each piece overwrites the block's group number, so the block keeps the group of
                // its last piece.
                obCurBlockInfo.nBlockGroupNum = stageInfo.dtBlock[strKeyValue].ltBlockPirece[nBlockSetIndexVal].BlockGroupNum;

                if (_bIsClearDeploy)
                {
                    // Moves the parent to the main grid cell at the completed group's lowest row
                    // and column, and stores the group's saved main grid point in the block's cell
                    // fields.
                    int nComMinX = 100;
                    int nComMinY = 100;
                    string strComBlockKeyValue = "ComGroupBlock" + obCurBlockInfo.nBlockGroupNum;

                    if ( stageInfo.dtCompleteBlock.ContainsKey(strComBlockKeyValue) )
                    {
                        int nPositionX = stageInfo.dtCompleteBlock[strComBlockKeyValue].nMainGridPoinX;
                        int nPositionY = stageInfo.dtCompleteBlock[strComBlockKeyValue].nMainGridPoinY;

                        for (int j = 0; j < stageInfo.dtCompleteBlock[strComBlockKeyValue].ltBlockPirece.Count; j++)
                        {
                            if (nComMinX > stageInfo.dtCompleteBlock[strComBlockKeyValue].ltBlockPirece[j].nPointX)
                            {
                                nComMinX = stageInfo.dtCompleteBlock[strComBlockKeyValue].ltBlockPirece[j].nPointX;
                            }

                            if (nComMinY > stageInfo.dtCompleteBlock[strComBlockKeyValue].ltBlockPirece[j].nPointY)
                            {
                                nComMinY = stageInfo.dtCompleteBlock[strComBlockKeyValue].ltBlockPirece[j].nPointY;
                            }

                        }
                        obCurBlockInfo.nBlockCellX = nPositionX;
                        obCurBlockInfo.nBlockCellY = nPositionY;

                        //블럭 부모 좌표 변경
                        Vector3 parentPos = MainGrid.GridCell[nComMinY, nComMinX].transform.position;
                        obCurBlock.transform.position = parentPos;
                    }
                }

                if (_bIsClearDeploy)
                {
                    string strComBlockKeyValue = "ComGroupBlock" + obCurBlockInfo.nBlockGroupNum;

                    if ( stageInfo.dtCompleteBlock.ContainsKey(strComBlockKeyValue) )
                    {
                        // Pieces are matched by index between dtBlock and dtCompleteBlock, so the
                        // completed list needs at least as many entries as the block's own piece
                        // list, or this throws ArgumentOutOfRangeException.
                        tmpGridIndexX = stageInfo.dtCompleteBlock[strComBlockKeyValue].ltBlockPirece[nBlockSetIndexVal].nPointX;
                        tmpGridIndexY = stageInfo.dtCompleteBlock[strComBlockKeyValue].ltBlockPirece[nBlockSetIndexVal].nPointY;


                        // GridCell is indexed row first, as [y, x]. Main grid pieces are scaled to
                        // the main grid's cell size, and standby pieces to the standby grid's cell
                        // size.
                        objPieceBlock = Object.Instantiate(gameBlockMng.prefabSpine, MainGrid.GridCell[tmpGridIndexY, tmpGridIndexX].transform.position, Quaternion.identity);

                        objPieceBlock.transform.localScale = new Vector3(MainGrid.Cell_WidthSize, MainGrid.Cell_HeightSize , 1);
                        objPieceBlock.transform.parent = obCurBlock.transform;
                    }
                    else
                    {

                        tmpGridIndexX = stageInfo.dtBlock[strKeyValue].ltBlockPirece[nBlockSetIndexVal].nPointX;
                        tmpGridIndexY = stageInfo.dtBlock[strKeyValue].ltBlockPirece[nBlockSetIndexVal].nPointY;

                        // Subtracting the block's minima moves its pieces into the lowest-indexed
                        // standby cells while keeping their shape.
                        objPieceBlock = Object.Instantiate(gameBlockMng.prefabSpine, DeployGrid.GridCell[tmpGridIndexY - minY, tmpGridIndexX - minX].transform.position, Quaternion.identity);
                        objPieceBlock.transform.parent = obCurBlock.transform;

                        objPieceBlock.transform.localScale = new Vector3(DeployGrid.Cell_WidthSize, DeployGrid.Cell_HeightSize, 1);

                        if (_bIsClearDeploy)
                        {
                            objPieceBlock.SetActive(false);
                        }
                    }
                }
                else
                {

                    tmpGridIndexX = stageInfo.dtBlock[strKeyValue].ltBlockPirece[nBlockSetIndexVal].nPointX;
                    tmpGridIndexY = stageInfo.dtBlock[strKeyValue].ltBlockPirece[nBlockSetIndexVal].nPointY;

                    objPieceBlock = Object.Instantiate(gameBlockMng.prefabSpine, DeployGrid.GridCell[tmpGridIndexY - minY, tmpGridIndexX - minX ].transform.position, Quaternion.identity);
                    objPieceBlock.transform.parent = obCurBlock.transform;

                    objPieceBlock.transform.localScale = new Vector3(DeployGrid.Cell_WidthSize, DeployGrid.Cell_HeightSize, 1);


                    if (_bIsClearDeploy)
                    {
                        objPieceBlock.SetActive(false);
                    }
                }

                // BlockInfo and SkeletonAnimation come from the prefab. The stored cell is the
                // saved grid point, not the packed standby cell used for placement.
                BlockInfo blockInfo   = objPieceBlock.GetComponent<BlockInfo>();
                blockInfo.nBlockCellX = tmpGridIndexX;
                blockInfo.nBlockCellY = tmpGridIndexY;

                SkeletonAnimation skeletonAni = objPieceBlock.GetComponent<SkeletonAnimation>();

                skeletonAni.skeleton.SetSkin(strSkinName);
                skeletonAni.AnimationName = strAniName;
            }


            // Only standby-laid blocks move to the saved world position. In clear-deploy mode the
            // parent keeps the position set above, or the world origin if its group had no
            // completed record.
            if (_bIsClearDeploy == false)
            {
                obCurBlock.transform.position = tmpPos;
            }
            else
            {
                CheckHintList.Add(obCurBlockInfo.nBlockGroupNum);
            }

            // The saved position is recorded in both modes.
            puzzleBlockInfo.vecFirstPos = tmpPos;

        }

        // Walks IngameUI, then its bt2 child, then HintCntText; any missing link throws
        // NullReferenceException.
        GameObject obj = GameObject.Find("IngameUI").transform.Find("bt2").Find("HintCntText").gameObject;
        Text txt = obj.GetComponent<Text>();
        string strText = UserMng.Instance.GetUserHintCnt().ToString();
        txt.text = strText;
    }

    /// <summary>
    /// Builds the editor's grids for the current stage. It first creates empty chapter and stage
    /// records when they are missing, so a new stage can be edited. Cell sizes, cell counts and the
    /// main grid offset are copied from the stage record onto the grid components, after
    /// CreateDataGrid has already run. Pieces of uncompleted groups are parented to standby grid
    /// cells, and each completed group is rebuilt on the main grid with its pieces reparented to
    /// the matching main grid cells.
    /// </summary>
    public void CreateEditStage()
    {
        GameObject BlockMng         = GameObject.Find("BlockMng");
        GameBlockMng gameBlockMng   = BlockMng.GetComponent<GameBlockMng>();


        GameObject objStandbyGrid   = GameObject.Find("EditStandbyGrid");
        CustomGrid DeployGrid       = objStandbyGrid.GetComponent<CustomGrid>();

        GameObject objMainBackGrid  = GameObject.Find("EditMainBackGrid");
        CustomGrid MainGrid         = objMainBackGrid.GetComponent<CustomGrid>();

        DeployGrid.deleteGrid(false);
        MainGrid.deleteGrid(false);

        MainGrid.CreateDataGrid(false , true);
        DeployGrid.CreateDataGrid(false, false);


        string strChapterKey = "ChapterKey" + nCurChapterNum;
        string strStageKey = "StageKey" + nCurStageNum;

        // A new stage record gets empty block dictionaries, so the loops below run zero times
        // instead of failing on null.
        if ( dtMapInfo.ContainsKey(strChapterKey) == false )
        {
            SaveChapterInfo addChapterInfo = new SaveChapterInfo();
            addChapterInfo.dtStage = new Dictionary<string, SaveStageInfo>();
            dtMapInfo.Add(strChapterKey, addChapterInfo);
        }
        if (dtMapInfo[strChapterKey].dtStage.ContainsKey(strStageKey) == false)
        {
            SaveStageInfo addStageInfo = new SaveStageInfo();
            addStageInfo.dtCompleteBlock = new Dictionary<string, SaveCompleteBlockInfo>();
            addStageInfo.dtBlock = new Dictionary<string, SaveBlock>();

            dtMapInfo[strChapterKey].dtStage.Add(strStageKey, addStageInfo);
        }

        SaveStageInfo stageInfo = dtMapInfo[strChapterKey].dtStage[strStageKey];


        // These find the same objects as MainGrid and DeployGrid above.
        GameObject objMainGridBack      = GameObject.Find("EditMainBackGrid");
        GameObject objStandbyGridBack   = GameObject.Find("EditStandbyGrid");

        CustomGrid mainGridData   = objMainGridBack.GetComponent<CustomGrid>();
        CustomGrid deployGridData = objStandbyGridBack.GetComponent<CustomGrid>();

        mainGridData.Cell_WidthSize   = (float)stageInfo.fMainGridCellSizeX;
        mainGridData.Cell_HeightSize  = (float)stageInfo.fMainGridCellSizeY;
        mainGridData.Cell_WidthCnt    = stageInfo.nMainGridCellCntX;
        mainGridData.Cell_HeightCnt   = stageInfo.nMainGridCellCntY;
        deployGridData.Cell_WidthSize  = (float)stageInfo.fDeployGridCellSizeX;
        deployGridData.Cell_HeightSize = (float)stageInfo.fDeployGridCellSizeY;
        deployGridData.Cell_WidthCnt   = stageInfo.nDeployGridCellCntX;
        deployGridData.Cell_HeightCnt  = stageInfo.nDeployGridCellCntY;

        mainGridData.fMainGridAddPositionX = (float)stageInfo.fMainGridAddPositionX;
        mainGridData.fMainGridAddPositionY = (float)stageInfo.fMainGridAddPositionY;


        foreach (string strKeyValue in stageInfo.dtBlock.Keys)
        {
            GameObject obCurBlock = new GameObject();
            obCurBlock.transform.parent = BlockMng.transform;


            double tmpPositionX = stageInfo.dtBlock[strKeyValue].wPositionX;
            double tmpPositionY = stageInfo.dtBlock[strKeyValue].wPositionY;

            obCurBlock.AddComponent<PuzzleBluckInfo>();
            PuzzleBluckInfo puzzleBlockInfo = obCurBlock.GetComponent<PuzzleBluckInfo>();
            Vector3 tmpPos = new Vector3((float)tmpPositionX, (float)tmpPositionY, 1);


            obCurBlock.AddComponent<BlockInfo>();
            BlockInfo obCurBlockInfo = obCurBlock.GetComponent<BlockInfo>();

            int minX = 100;
            int minY = 100;

            for (int i = 0; i < stageInfo.dtBlock[strKeyValue].ltBlockPirece.Count; i++)
            {
                int tmpGridIndexX = stageInfo.dtBlock[strKeyValue].ltBlockPirece[i].nPointX;
                int tmpGridIndexY = stageInfo.dtBlock[strKeyValue].ltBlockPirece[i].nPointY;

                if (minX > tmpGridIndexX)
                {
                    minX = tmpGridIndexX;
                }

                if (minY > tmpGridIndexY)
                {
                    minY = tmpGridIndexY;
                }
            }


            for (int i = 0; i < stageInfo.dtBlock[strKeyValue].ltBlockPirece.Count; i++)
            {
                string strSkinName = string.Format("face_{0:D2}", UserMng.Instance.m_nUserBlockSkin);
                string strAniName = stageInfo.dtBlock[strKeyValue].ltBlockPirece[i].aniName;

                GameObject objPieceBlock = null;


                int tmpGridIndexX = 0;
                int tmpGridIndexY = 0;

                obCurBlockInfo.nBlockGroupNum = stageInfo.dtBlock[strKeyValue].ltBlockPirece[i].BlockGroupNum;

                string strComBlockKeyValue = "ComGroupBlock" + obCurBlockInfo.nBlockGroupNum;

                // Only pieces of groups without a completed record are placed here; the loop
                // further down builds the completed groups.
                if (stageInfo.dtCompleteBlock.ContainsKey(strComBlockKeyValue) == false)
                {
                    tmpGridIndexX = stageInfo.dtBlock[strKeyValue].ltBlockPirece[i].nPointX;
                    tmpGridIndexY = stageInfo.dtBlock[strKeyValue].ltBlockPirece[i].nPointY;

                    objPieceBlock = Object.Instantiate(gameBlockMng.prefabSpine, new Vector3(0,0,0), Quaternion.identity);
                    // The piece becomes a child of the standby cell at its saved coordinates.
                    // Local scale 1 and local position zero make it take that cell's transform.
                    objPieceBlock.transform.parent = DeployGrid.GridCell[tmpGridIndexY, tmpGridIndexX].transform;
                    objPieceBlock.tag ="EditBlock";
                    BlockInfo blockInfo = objPieceBlock.GetComponent<BlockInfo>();
                    blockInfo.nBlockCellX = tmpGridIndexX;
                    blockInfo.nBlockCellY = tmpGridIndexY;
                    blockInfo.nBlockGroupNum = obCurBlockInfo.nBlockGroupNum;


                    SkeletonAnimation skeletonAni = objPieceBlock.GetComponent<SkeletonAnimation>();

                    skeletonAni.skeleton.SetSkin(strSkinName);
                    skeletonAni.AnimationName = strAniName;

                    objPieceBlock.transform.localScale = new Vector3(1, 1, 1);
                    objPieceBlock.transform.localPosition = new Vector3(0, 0, 0);
                     
                    // The standby cell also takes the group number, so the cell itself records
                    // which group occupies it.
                    BlockInfo CheckBlockInfo = objPieceBlock.transform.parent.GetComponent<BlockInfo>();
                    CheckBlockInfo.nBlockGroupNum = obCurBlockInfo.nBlockGroupNum;
                }

            }
        }

        // One parent per completed group, positioned at the main grid cell of the group's stored
        // point.
        foreach (string strKeyValue in stageInfo.dtCompleteBlock.Keys)
        {
            GameObject obCompleteBlock = new GameObject();
            obCompleteBlock.transform.parent = BlockMng.transform;

            int nPosX = stageInfo.dtCompleteBlock[strKeyValue].nMainGridPoinX;
            int nPosY = stageInfo.dtCompleteBlock[strKeyValue].nMainGridPoinY;

            obCompleteBlock.AddComponent<PuzzleBluckInfo>();
            PuzzleBluckInfo puzzleBlockinfo = obCompleteBlock.GetComponent<PuzzleBluckInfo>();
                                                                                                            
            // Throws IndexOutOfRangeException when the stored point lies outside the main grid's
            // current cell array.
            Vector3 tmpPos = MainGrid.GridCell[nPosY, nPosX].transform.position;

            float minX = 100;
            float minY = 100;

            for (int i = 0; i < stageInfo.dtCompleteBlock[strKeyValue].ltBlockPirece.Count; i++)
            {
                int tmpGridIndexX = stageInfo.dtCompleteBlock[strKeyValue].ltBlockPirece[i].nPointX;
                int tmpGridIndexY = stageInfo.dtCompleteBlock[strKeyValue].ltBlockPirece[i].nPointY;

                if (MainGrid.GridCell[tmpGridIndexY, tmpGridIndexX].transform.position.x < minX)
                {
                    minX = MainGrid.GridCell[tmpGridIndexY, tmpGridIndexX].transform.position.x;
                }

                if (MainGrid.GridCell[tmpGridIndexY, tmpGridIndexX].transform.position.y < minY)
                {
                    minY = MainGrid.GridCell[tmpGridIndexY, tmpGridIndexX].transform.position.y;
                }
            }

            for (int i = 0; i < stageInfo.dtCompleteBlock[strKeyValue].ltBlockPirece.Count; i++)
            {
                int tmpGridIndexX = stageInfo.dtCompleteBlock[strKeyValue].ltBlockPirece[i].nPointX;
                int tmpGridIndexY = stageInfo.dtCompleteBlock[strKeyValue].ltBlockPirece[i].nPointY;
                int nBlockGroupNum = stageInfo.dtCompleteBlock[strKeyValue].ltBlockPirece[i].BlockGroupNum;


                // Completed pieces use the skin saved with each piece, not the user's current
                // skin.
                string strSkinName2 = stageInfo.dtCompleteBlock[strKeyValue].ltBlockPirece[i].skinName;
                string strAniName = stageInfo.dtCompleteBlock[strKeyValue].ltBlockPirece[i].aniName;

                GameObject objPieceBlock = Object.Instantiate(gameBlockMng.prefabSpine, MainGrid.GridCell[tmpGridIndexY, tmpGridIndexX].transform.position, Quaternion.identity);

                objPieceBlock.transform.localScale = new Vector3(MainGrid.Cell_WidthSize, MainGrid.Cell_HeightSize, 1);

                BlockInfo blockInfo = objPieceBlock.GetComponent<BlockInfo>();
                blockInfo.nBlockCellX = tmpGridIndexX;
                blockInfo.nBlockCellY = tmpGridIndexY;
                blockInfo.spineSkinName = strSkinName2;
                blockInfo.spineAniName = strAniName;

                SkeletonAnimation skeletonAni = objPieceBlock.GetComponent<SkeletonAnimation>();

                skeletonAni.skeleton.SetSkin(strSkinName2);
                skeletonAni.AnimationName = strAniName;
                // Every main grid child has its collider enabled, and each one needs BlockInfo and
                // BoxCollider2D or this throws. The child at the piece's cell takes the group
                // number and becomes the piece's parent. Then each of its children, the new piece
                // included, gets that group, a disabled collider and the EditBlock tag.
                foreach (Transform child in objMainBackGrid.transform)
                {
                    BlockInfo CheckBlockInfo = child.GetComponent<BlockInfo>();
                    child.GetComponent<BoxCollider2D>().enabled = true;
                    if (CheckBlockInfo.nBlockCellX == blockInfo.nBlockCellX && CheckBlockInfo.nBlockCellY == blockInfo.nBlockCellY)
                    {
                        CheckBlockInfo.nBlockGroupNum = nBlockGroupNum;
                        objPieceBlock.transform.parent = child.transform;
                        foreach (Transform CBIchild in child.transform)
                        {
                            BlockInfo CBIcheckBlockInfo = CBIchild.GetComponent<BlockInfo>();
                            CBIcheckBlockInfo.nBlockGroupNum = nBlockGroupNum;
                            CBIchild.GetComponent<BoxCollider2D>().enabled = false;
                            CBIchild.tag = "EditBlock";
                        }
                    }
                } 
            }

            obCompleteBlock.transform.position = tmpPos;
            // vecFirstPos receives the main grid cell position of the stored point.
            puzzleBlockinfo.vecFirstPos = obCompleteBlock.transform.position;
        }
    }

    /// <summary>
    /// Flattens chapter and stage into one running number with nMaxStageNum stages per chapter:
    /// chapter 3 stage 7 gives 2 * 100 + 7 = 207.
    /// </summary>
    public int GetChapterPlusStageNum()
    {
        int tmpAllStageNum = (nCurChapterNum - 1) * nMaxStageNum + nCurStageNum;
        
        return tmpAllStageNum;
    }

    /// <summary>
    /// Five skin sets per chapter, plus one for every 20 stages using integer division. Stages 1 to
    /// 20 share a set, and chapter 2 stage 45 gives 10 + 44 / 20 + 1 = 13.
    /// </summary>
    public int GetBlockSkinSetNum(int _nChapter, int _nStage)
    {
        int tmpSkinSetNum = _nChapter * 5 + (( _nStage - 1 ) / 20 ) + 1;
        return tmpSkinSetNum;
    }

    /// <summary>
    /// Returns the display name for a skin set number. Numbers with no case, such as 47 to 56 or
    /// any negative number, return an empty string.
    /// </summary>
    public string GetSkinNumByName(int _nSkinNum)
    {
        string tmpStrName = string.Empty;
        switch (_nSkinNum)
        {
            case 0:
                tmpStrName = "??? Block Set";
                break;
            case 1:
                tmpStrName = "Monster Block Skin Set";
                break;
            case 2:
                tmpStrName = "Color Block Skin Set";
                break;
            case 3:
                tmpStrName = "Number Block Skin Set";
                break;
            case 4:
                tmpStrName = "Mahjong Block Skin Set";
                break;
            case 5:
                tmpStrName = "Greek Block Skin Set";
                break;
            case 6:
                tmpStrName = "Animal Block Skin Set";
                break;
            case 7:
                tmpStrName = "Mosaic Block Skin Set";
                break;
            case 8:
                tmpStrName = "Arrow Block Skin Set";
                break;
            case 9:
                tmpStrName = "Pattern Block Skin Set";
                break;
            case 10:
                tmpStrName = "Insignia Block Skin Set";
                break;
            case 11:
                tmpStrName = "Insect Block Skin Set";
                break;
            case 12:
                tmpStrName = "Gradation Block Skin Set";
                break;
            case 13:
                tmpStrName = "Note Block Skin Set";
                break;
            case 14:
                tmpStrName = "Stone Block Skin Set";
                break;
            case 15:
                tmpStrName = "Glyph Block Skin Set";
                break;
            case 16:
                tmpStrName = "Flower Block Skin Set";
                break;
            case 17:
                tmpStrName = "Star Block Skin Set";
                break;
            case 18:
                tmpStrName = "Vehicle Block Skin Set";
                break;
            case 19:
                tmpStrName = "Brick Block Skin Set";
                break;
            case 20:
                tmpStrName = "Seafood Block Skin Set";
                break;
            case 21:
                tmpStrName = "Food Block Skin Set";
                break;
            case 22:
                tmpStrName = "Jewelry Block Skin Set";
                break;
            case 23:
                tmpStrName = "Glass Block Skin Set";
                break;
            case 24:
                tmpStrName = "Pattern2 Block Skin Set";
                break;
            case 25:
                tmpStrName = "Weather Block Skin Set";
                break;
            case 26:
                tmpStrName = "Ball Block Skin Set";
                break;
            case 27:
                tmpStrName = "Square Block Skin Set";
                break;
            case 28:
                tmpStrName = "Crystal Block Skin Set";
                break;
            case 29:
                tmpStrName = "Korean Block Skin Set";
                break;
            case 30:
                tmpStrName = "Tool Block Skin Set";
                break;
            case 31:
                tmpStrName = "Fruit Block Skin Set";
                break;
            case 32:
                tmpStrName = "Special Character Block Skin Set";
                break;
            case 33:
                tmpStrName = "Constellation Block Skin Set";
                break;
            case 34:
                tmpStrName = "Alphabet Block Skin Set";
                break;
            case 35:
                tmpStrName = "Weapon Block Skin Set";
                break;
            case 36:
                tmpStrName = "National Flag Block Skin Set";
                break;
            case 37:
                tmpStrName = "Triangle Block Skin Set";
                break;
            case 38:
                tmpStrName = "Footprint Block Skin Set";
                break;
            case 39:
                tmpStrName = "Rotation Block Skin Set";
                break;
            case 40:
                tmpStrName = "Beach Block Skin Set";
                break;
            case 41:
                tmpStrName = "Vegetable Block Skin Set";
                break;
            case 42:
                tmpStrName = "Special Character Block Skin Set";
                break;
            case 43:
                tmpStrName = "Constellation Block Skin Set";
                break;
            case 44:
                tmpStrName = "Alphabet Block Skin Set";
                break;
            case 45:
                tmpStrName = "Weapon Block Skin Set";
                break;
            case 46:
                tmpStrName = "National Flag Block Skin Set";
                break;
            case 57:
                tmpStrName = "Triangular Prism Block Skin Set";
                break;
            case 58:
                tmpStrName = "Plant Block Skin Set";
                break;
            case 59:
                tmpStrName = "Building Block Skin Set";
                break;
            case 60:
                tmpStrName = "Puzzle Piece Block Skin Set";
                break;
            case 61:
                tmpStrName = "Pencil Block Skin Set";
                break;
        }

        return tmpStrName;
    }

    /// <summary>
    /// Counts direct children whose own active flag is set; grandchildren are not visited.
    /// </summary>
    public int GetChildActiveCnt( Transform _obj)
    {
        int Cnt = 0;
        foreach (Transform child in _obj)
        {
            if (child.gameObject.active == true)
            {
                Cnt++;
            }
        }

        return Cnt;
    }

    /// <summary>
    /// Each full 20 clears adds nMaxBlockCnt, and the remainder 0 to 19 is mapped through the
    /// threshold table. For example, 47 clears leaves a remainder of 7, which falls in the 6 band
    /// for 4, plus 2 * 12 = 24, giving 28. A remainder of 0 adds nothing from the table.
    /// </summary>
    public int  GetClearStageNumByBlockSkinCnt( int _nClearStageCnt)
    {
        int nRtnClearStageNum = 0;
        int nFirstBlockNum = _nClearStageCnt % 20;


        if ( nFirstBlockNum > 20)
        {
            nRtnClearStageNum = nMaxBlockCnt;
        }
        else if (nFirstBlockNum >= 18)
        {
            nRtnClearStageNum = 11;
        }
        else if (nFirstBlockNum >= 16)
        {
            nRtnClearStageNum = 10;
        }
        else if (nFirstBlockNum >= 15)
        {
            nRtnClearStageNum = 9;
        }
        else if (nFirstBlockNum >= 13)
        {
            nRtnClearStageNum = 8;
        }
        else if (nFirstBlockNum >= 11)
        {
            nRtnClearStageNum = 7;
        }
        else if (nFirstBlockNum >= 9)
        {
            nRtnClearStageNum = 6;
        }
        else if (nFirstBlockNum >= 8)
        {
            nRtnClearStageNum = 5;
        }
        else if (nFirstBlockNum >= 6)
        {
            nRtnClearStageNum = 4;
        }
        else if (nFirstBlockNum >= 5)
        {
            nRtnClearStageNum = 3;
        }
        else if (nFirstBlockNum >= 3)
        {
            nRtnClearStageNum = 2;
        }
        else if (nFirstBlockNum >= 1)
        {
            nRtnClearStageNum = 1;
        }

        nRtnClearStageNum += (_nClearStageCnt / 20) * nMaxBlockCnt;

        return nRtnClearStageNum;
    }

}

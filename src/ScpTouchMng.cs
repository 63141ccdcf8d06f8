/*
 * Lets the player drag puzzle block groups from a standby grid onto the main grid, decides when
 * the stage is cleared, and hands out the clear rewards. Update runs each frame in a fixed order:
 * the hint timer, any pending block-skin tap, the input gate, then press, release and drag. A
 * press stores the touched piece in touchObj, a release places or returns that piece's parent
 * group and clears touchObj, and the drag step moves the group only while touchObj is set. Which
 * main cells are taken is held in the bIsChecked flag of each main grid cell's BlockInfo:
 * placement sets it, pickup and failed drops clear it, and ClearCheck and Mode3ClearCheck read it.
 * bIsClearPopupTime blocks input from the moment a clear is found until the delayed StageClear
 * runs, and bIsClearState keeps a clear from being triggered twice.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine.UI;

public class ScpTouchMng : MonoBehaviour
{
    public GameObject HintLayer;
    /// <summary>
    /// Receives the clear popups and block-skin calls made by StageClear and Update.
    /// </summary>
    public IngameUIMng inGameUIMngSct;
    public SkeletonAnimation HintPrepapSpine;
    /// <summary>
    /// Parent of every block group in the stage; Mode3ClearCheck adds up the stored solution pieces
    /// of its children.
    /// </summary>
    public GameObject BlockMng;
    /// <summary>
    /// Shown again with a chapter label when the total clear count reaches one of the unlock counts
    /// in StageClear.
    /// </summary>
    public GameObject PopupObj;
    /// <summary>
    /// Switched on by Update after every 60 seconds of accumulated time.
    /// </summary>
    public GameObject ApxHintAniObj;

    private CustomGrid MainBackGrid;
    
    /// <summary>
    /// The piece collider hit by the last press. Its parent transform is the whole group that gets
    /// moved, and it stays set until the matching release, which is what enables the drag step.
    /// </summary>
    private GameObject touchObj;
    private MainUIMng UiMngSct;
    
    private GameObject[] cachedObjects;
	private AudioSource[] audioSources;

    /// <summary>
    /// Sprite for a main cell under a dragged piece; spTT2 is the idle cell sprite, shown at 0.2
    /// alpha.
    /// </summary>
    public Sprite spTT;
    public Sprite spTT2;
    
    private bool bIsBlock_All_In;
    /// <summary>
    /// True from the moment a clear is detected until StageClear runs; bIsTouchUpdate refuses all
    /// input meanwhile.
    /// </summary>
    private bool bIsClearPopupTime;
    /// <summary>
    /// Stops ClearCheck from running again while a clear is pending; StageClear or a failed
    /// ClearCheck resets it.
    /// </summary>
    private bool bIsClearState;
    
    private float CellHalfSizW;
    private float CellHalfSizH;

    /// <summary>
    /// Number of skin stages counted by StageClear for the current group, passed to the block-skin
    /// calls on clear and again on the following tap.
    /// </summary>
    public int nAddBlockNum = 0;

    /// <summary>
    /// Finds scene objects by name, so MainBackGrid and MainUIMngObj must exist when this runs.
    /// </summary>
    void Start()
    {
        MainBackGrid = GameObject.Find("MainBackGrid").GetComponent<CustomGrid>();
        UiMngSct = GameObject.Find("MainUIMngObj").GetComponent<MainUIMng>();
        CellHalfSizW = MainBackGrid.Cell_WidthSize / 2;
        CellHalfSizH = MainBackGrid.Cell_HeightSize / 2;
    }

    void Update()
    {
        // The hint timer advances before any input gate, so it keeps running while paused or while
        // a popup is open.
        GameMng.Instance.fApxHintTime += Time.deltaTime;
        if (GameMng.Instance.fApxHintTime >= 60.0f)
        {
            ApxHintAniObj.SetActive(true);
            GameMng.Instance.fApxHintTime = 0;
        }

        // After a block-skin reward, the next release only plays the skin direction and clears the
        // flag; no block input is handled until then, including that frame.
        if (GameMng.Instance.m_bisBlockSkinEffect)
        {
            if(Input.GetMouseButtonUp(0))
            {
                inGameUIMngSct.BlockSkinDirection(nAddBlockNum);
                GameMng.Instance.m_bisBlockSkinEffect = false;
            }
            return;
        }

        if(!bIsTouchUpdate())
            return;

        // Once input is accepted, the restart flag is raised, so bIsTouchUpdate keeps letting
        // input through even on a stage that was already cleared.
        if(GameMng.Instance.m_bIsRestart == false)
            GameMng.Instance.m_bIsRestart = true;

        if(Input.GetMouseButtonDown(0))
        {
            // A zero-direction ray works as a point test and returns the collider under the
            // pointer in world space.
            Vector2 tp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Ray2D r = new Ray2D(tp, Vector2.zero);
            RaycastHit2D h = Physics2D.Raycast(r.origin, r.direction);
            
            if(h.collider != null)
            {
                SoundMngSct.inst.ShotSound(1);
                
                touchObj = h.transform.gameObject;
                
                // The group is pushed to z 2 while held; the release sets it back to 0.
                var vec = touchObj.transform.parent.position;
                vec.z = 2;
                touchObj.transform.parent.position = vec;
                
                // Only a group that is not already fully over the main grid is enlarged; a group
                // lifted from its placed spot already has main grid size.
                if(PuzzelGroupBlock_MainGridCheck() == false)
                {
                    // 100 is only a starting value, so any smaller cell index replaces it; the
                    // loop keeps the smallest column and row among the group's pieces, which
                    // anchor the rescaling.
                    int nMinFirstX=100;
                    int nMinFirstY=100;
                    
                    foreach(Transform child in touchObj.transform.parent.transform)
                    {
                        var GroupBlockInfo = child.GetComponent<BlockInfo>();
                        int nTempX = GroupBlockInfo.nBlockCellX;
                        int nTempY = GroupBlockInfo.nBlockCellY;
                        if(nMinFirstX>nTempX)
                            nMinFirstX =nTempX;
    
                           
                        if(nMinFirstY>nTempY)
                            nMinFirstY =nTempY;
                    }
                                     

                    // Each piece plays its touch animation and is enlarged to main cell size,
                    // spaced out from the smallest column and row.
                    foreach(Transform child in touchObj.transform.parent.transform)
                    {
                        var Blockskeleton = child.GetComponent<SkeletonAnimation>();
                        SetBlockTouchSpineAni(Blockskeleton);
                                              
                        ChangeBlockPiece_ScaleAndPosition(child,nMinFirstX,nMinFirstY);
                    }
                }
                
                // For a group that was placed, every main cell under its pieces is freed, so
                // lifting it reopens those cells for other groups and for the clear count.
                BlockInfo childBlockinfo = touchObj.transform.parent.GetComponent<BlockInfo>();
                if(childBlockinfo.bIsDeploy == true)
                {
                    foreach(Transform child in touchObj.transform.parent.transform)
                    {
                        var Blockpos = child.position;                        
                        foreach(Transform childMain in MainBackGrid.transform)
                        {
                            var mainGridPos = childMain.position;
                            if(BlockByMainGridCell_HalfSizeChecked(Blockpos,mainGridPos,childMain.gameObject.active))
                            {
                                var mainBlockInfo = childMain.GetComponent<BlockInfo>();
                                mainBlockInfo.bIsChecked = false;
                            }
                        }
                    }
                }

                // A lifted group no longer counts as sitting at its solution spot;
                // ComplitBlockHintCheck adds it back when it is placed there again.
                if(GameMng.Instance.CheckHintList.Contains(childBlockinfo.nBlockGroupNum))
                {
                    GameMng.Instance.CheckHintList.Remove(childBlockinfo.nBlockGroupNum);
                }
            }
        }
        
        if(Input.GetMouseButtonUp(0))
        {
            // A release with nothing held skips straight to ClearCheck.
            if(touchObj)
            {
                bIsBlock_All_In = false;
                bool bIsOverlapGroupBlock = false;

                // These start at the grid's cell counts, above any valid index, and end as the
                // smallest column and row of all cells covered by the group; the group snaps to
                // that cell.
                int nComplitBlockPosX = MainBackGrid.Cell_WidthCnt;
                int nComplitBlockPosY = MainBackGrid.Cell_HeightCnt;

                // Pieces go back to their base animation whether or not the drop succeeds.
                foreach(Transform GroupBlockChild in touchObj.transform.parent.transform)
                {
                    var Blockskeleton = GroupBlockChild.GetComponent<SkeletonAnimation>();
                    SetBlockBaseSpineAni(Blockskeleton);
                }

                // A main cell counts as covered when any piece lies inside it. Outside mode 3,
                // each piece checked before the first match resets the cell to the idle sprite at
                // 0.2 alpha.
                foreach(Transform child in MainBackGrid.transform)
                {
                    var mainGridPos = child.position;

                    bool bDoubleBlock =false;
                    foreach(Transform childBlock in touchObj.transform.parent.transform)
                    {
                        var Blockpos = childBlock.position;
                        if(BlockByMainGridCell_HalfSizeChecked(Blockpos,mainGridPos,child.gameObject.active))
                        {
                            bDoubleBlock = true;
                            break;
                        }
                        else
                        {
                            if(GameMng.Instance.Mode3Check() == false)
                            {
                                SpriteRenderer spriteRender = child.GetComponent<SpriteRenderer>();
                                spriteRender.sprite = spTT2;
                                
                                Color color22 = spriteRender.color;
                                color22.a = 0.2f;
                                spriteRender.color = color22;
                            }
                        }
                    }

                    if(bDoubleBlock)
                    {
                        BlockInfo blockinfo = child.GetComponent<BlockInfo>();
                        if(nComplitBlockPosX > blockinfo.nBlockCellX)
                            nComplitBlockPosX = blockinfo.nBlockCellX;
                        if(nComplitBlockPosY > blockinfo.nBlockCellY)
                            nComplitBlockPosY = blockinfo.nBlockCellY;
                    }
                }
                
                // Each piece claims the first active cell that contains it. A cell already checked
                // means overlap and stops the loop, and tempGroupBlock keeps only the cells this
                // release claimed, so a failure can undo exactly those.
                List<BlockInfo> tempGroupBlock = new List<BlockInfo>();
                
                foreach(Transform childBlock in touchObj.transform.parent.transform)
                {
                    if(bIsOverlapGroupBlock)
                        break;
                    
                    var Blockpos = childBlock.position;
                    foreach(Transform child in MainBackGrid.transform)
                    {
                        var mainGridPos = child.position;
                        if(BlockByMainGridCell_HalfSizeChecked(Blockpos,mainGridPos,child.gameObject.active))
                        {
                            BlockInfo blockinfo = child.GetComponent<BlockInfo>();
                            if(blockinfo.bIsChecked == false)
                            {
                                blockinfo.bIsChecked = true;
                                tempGroupBlock.Add(blockinfo);
                            }
                            else
                            {
                                bIsOverlapGroupBlock = true;
                            }
                            break;
                        }
                    }
                }

                // Placement succeeds only when every piece lies in an active cell and none of
                // those cells was already taken.
                if(PuzzelGroupBlock_MainGridCheck()  && bIsOverlapGroupBlock == false)
                {
                    bIsBlock_All_In = true;
                }
                else
                {
                    // Undoes only the cells this release claimed and resets their sprite; cells
                    // held by other groups stay checked.
                    for(int i=0; i<tempGroupBlock.Count ; i++)
                    {
                        tempGroupBlock[i].bIsChecked = false;
                        
                        SpriteRenderer spriteRender = tempGroupBlock[i].GetComponent<SpriteRenderer>();
                        spriteRender.sprite = spTT2;
                    }
                }
                
                if(bIsBlock_All_In == true)
                {

                    SoundMngSct.inst.ShotSound(2);

                    // GridCell is indexed row first. The group snaps to the cell at the smallest
                    // covered column and row, shifted down by the same standby-grid offset that
                    // the drag subtracts.
                    Vector3 BlockPos = MainBackGrid.GridCell[nComplitBlockPosY,nComplitBlockPosX].transform.position;
                    GameObject DeployGrid = GameObject.Find("StandbyGrid");
                    CustomGrid standbyCellsct = DeployGrid.GetComponent<CustomGrid>();
                    BlockPos.y -= GameMng.Instance.GetDeployGridScaleByAdViewPosy(standbyCellsct.Cell_HeightSize);
                    touchObj.transform.parent.transform.position  = BlockPos;

                    BlockInfo blockInfos = touchObj.transform.parent.GetComponent<BlockInfo>();
                    blockInfos.bIsDeploy = true;


                    // Adds the group to CheckHintList when this corner matches its stored solution
                    // position.
                    ComplitBlockHintCheck(blockInfos,nComplitBlockPosX,nComplitBlockPosY);

                    // Hides the child objects of every piece in the placed group.
                    SelectBlockOutLine(touchObj,false);
                }
                else
                {
                    // A failed drop returns the group to the position stored in PuzzleBluckInfo
                    // and shrinks its pieces back to standby cell size, undoing the enlargement
                    // done on press.
                    SoundMngSct.inst.ShotSound(3);
                    PuzzleBluckInfo puzzleBluckInfo = touchObj.transform.parent.GetComponent<PuzzleBluckInfo>();
                    touchObj.transform.parent.transform.position = puzzleBluckInfo.vecFirstPos;
                    
                    
                    int nMinFirstX=100;
                    int nMinFirstY=100;
                    foreach(Transform child in touchObj.transform.parent.transform)
                    {
                        var GroupBlockInfo = child.GetComponent<BlockInfo>();
                        int nTempX = GroupBlockInfo.nBlockCellX;
                        int nTempY = GroupBlockInfo.nBlockCellY;
                        if(nMinFirstX>nTempX)
                            nMinFirstX =nTempX;
    
                           
                        if(nMinFirstY>nTempY)
                            nMinFirstY =nTempY;
                    }
                    
                    foreach(Transform child in touchObj.transform.parent.transform)
                        ChangeBlockPiece_ScaleAndPosition(child, nMinFirstX,nMinFirstY, false);
                    
                    BlockInfo blockinfo = touchObj.transform.parent.GetComponent<BlockInfo>();
                    blockinfo.bIsDeploy = false;
                }
                
                bIsBlock_All_In = false;
                
                var vec = touchObj.transform.parent.position;
                vec.z = 0;
                touchObj.transform.parent.position = vec;


                BlockInfo childBlockInfo = touchObj.transform.parent.GetComponent<BlockInfo>();

                // In mode 3 the clear is judged by matching the solution shape rather than by
                // filling every cell.
                if(GameMng.Instance.nGameMode == 3 && Mode3ClearCheck(childBlockInfo) == true)
                {
                  
                    SoundMngSct.inst.ShotSound(6);

                    GameMng.Instance.m_bIsRestart = true;

                    bIsClearPopupTime = true;
                    // ClearCheck below then skips, so the clear runs once.
                    bIsClearState = true;
                    Invoke("StageClear", 0.5f);
                }


                
                // Clearing touchObj here keeps the drag step below from running in the same frame.
                touchObj = null;
            }
            
            // Runs on every release, even when nothing was held.
            ClearCheck();
            
        }
        
        
        if(touchObj)
        {
            Vector2 tempVec2;
            tempVec2.x= Input.mousePosition.x;
            tempVec2.y= Input.mousePosition.y;
            
            Vector2 tp = Camera.main.ScreenToWorldPoint(tempVec2);
            
            // The group's column span sets its x position. With 3 columns of width 1, the offset
            // is 3*1/2 - 1/2 = 1, so the group origin sits 1 unit left of the pointer, which puts
            // the middle column under the pointer when the origin is the centre of the first
            // column.
            int nMinWidth = 100;
            int nMaxWidth = 0;
            foreach(Transform child in touchObj.transform.parent.transform)
            {
                BlockInfo blockinfo = child.GetComponent<BlockInfo>();
                if(nMinWidth > blockinfo.nBlockCellX)
                        nMinWidth = blockinfo.nBlockCellX;
                    if(nMaxWidth < blockinfo.nBlockCellX)
                        nMaxWidth = blockinfo.nBlockCellX;
            }

            float changeGroupBlockFirstPosX = tp.x - (((nMaxWidth-nMinWidth+1) * MainBackGrid.Cell_WidthSize/2) - MainBackGrid.Cell_WidthSize/2);
            
            GameObject DeployGrid = GameObject.Find("StandbyGrid");
            CustomGrid standbyCellsct = DeployGrid.GetComponent<CustomGrid>();
            // The group sits 1 unit above the pointer, less the standby-grid offset, at z -2 while
            // it moves.
            Vector3 vec = new Vector3(changeGroupBlockFirstPosX,tp.y+1 - GameMng.Instance.GetDeployGridScaleByAdViewPosy(standbyCellsct.Cell_HeightSize),-2);
            
            touchObj.transform.parent.transform.position = vec;
        
            // Every drag frame, main cells under a dragged piece get spTT and the others get spTT2
            // at 0.2 alpha; mode 3 shows no highlight.
            foreach(Transform childMain in MainBackGrid.transform)
            {
                var mainGridPos = childMain.position;
                foreach(Transform child in touchObj.transform.parent.transform)
                {
                    var Blockpos = child.position;
                    if(BlockByMainGridCell_HalfSizeChecked(Blockpos,mainGridPos,childMain.gameObject.active))
                    {
                        if(GameMng.Instance.nGameMode  != 3)
                        {
                            SpriteRenderer spriteRender = childMain.GetComponent<SpriteRenderer>();
                            spriteRender.sprite = spTT;
                                
                            Color color22 = spriteRender.color;
                            spriteRender.color = color22;
                        }
                        break;
                    }
                    else
                    {
                        if(GameMng.Instance.nGameMode  != 3)
                        {
                            SpriteRenderer spriteRender = childMain.GetComponent<SpriteRenderer>();
                            spriteRender.sprite = spTT2;
                                
                            Color color22 = spriteRender.color;
                            color22.a = 0.2f;
                            spriteRender.color = color22;
                        }
                        
                    }
                }
            }
        }

        
    }
   
    /// <summary>
    /// Refuses input while paused, while a clear is pending, and on an already cleared stage until
    /// m_bIsRestart is raised.
    /// </summary>
    bool bIsTouchUpdate()
    {
        if(GameMng.Instance.m_bIsPause == true )
            return false;

        if(bIsClearPopupTime == true)
            return false;

        if(UserMng.Instance.GetIsClearTheStage(GameMng.Instance.nCurChapterNum,GameMng.Instance.nCurStageNum) && GameMng.Instance.m_bIsRestart == false)
            return false;

        return true;
    }

    /// <summary>
    /// Plays the current animation name with a "_touch" suffix once on track 0.
    /// </summary>
    void SetBlockTouchSpineAni(SkeletonAnimation _spineBlock)
    {
        string tempSpineAniTx = _spineBlock.AnimationName;
                        
        string Aniname = tempSpineAniTx + "_touch";

        if(_spineBlock.AnimationName != null)
            _spineBlock.state.SetAnimation(0, Aniname, false);
    }
    
    /// <summary>
    /// Plays the first eight characters of the current animation name once on track 0 as the base
    /// animation; the name must be at least eight characters long or Substring throws.
    /// </summary>
    void SetBlockBaseSpineAni(SkeletonAnimation _spineBlock)
    {
        string AninameBase = _spineBlock.AnimationName;
        AninameBase = AninameBase.Substring(0,8);
        _spineBlock.state.SetAnimation(0, AninameBase, false);
    }
    
    /// <summary>
    /// Sets the active state of every child object of every piece in the held group.
    /// </summary>
    void SelectBlockOutLine(GameObject _touchObj , bool _bIsTrue)
    {
        foreach(Transform child in _touchObj.transform.parent.transform)
        {
            foreach(Transform child2 in child.transform)
            {
                child2.gameObject.SetActive(_bIsTrue);
            }
        }
    }
    
    /// <summary>
    /// Rescales one piece between standby and main cell sizes, using its localScale as its current
    /// size. Each piece moves by the size difference times its column or row distance from the
    /// group's smallest index, so spacing follows the new size while the first column and row stay
    /// put. Example: main cell 1.0 and piece scale 0.6, so a piece two columns right moves 0.4*2 =
    /// 0.8 further right when enlarged; bIsTouch false applies the reverse shift toward standby
    /// size.
    /// </summary>
    void ChangeBlockPiece_ScaleAndPosition(Transform child, int nMinFirstX, int nMinFirstY, bool bIsTouch = true)
    {
        BlockInfo blockinfo = child.GetComponent<BlockInfo>();
        Vector3 vec = child.transform.position;
        
        if(bIsTouch == true)
        {
            float fChangeW = MainBackGrid.Cell_WidthSize;
            float fChangeH = MainBackGrid.Cell_HeightSize;
        
            float fPlusW = MainBackGrid.Cell_WidthSize - child.transform.localScale.x;
            float fPlusH = MainBackGrid.Cell_HeightSize - child.transform.localScale.y;

            if(blockinfo.nBlockCellX > nMinFirstX)
                vec.x = child.transform.position.x +fPlusW*(blockinfo.nBlockCellX-nMinFirstX);
            if(blockinfo.nBlockCellY > nMinFirstY)
                vec.y = child.transform.position.y +fPlusH*(blockinfo.nBlockCellY-nMinFirstY);

            child.transform.position = vec;
            child.transform.localScale = new Vector3(fChangeW,fChangeH,1);
        }
        else
        {
            GameObject DeployGrid = GameObject.Find("StandbyGrid");
            CustomGrid standbyCellsct = DeployGrid.GetComponent<CustomGrid>();
            
            float fChangeW =standbyCellsct.Cell_WidthSize;
            float fChangeH =standbyCellsct.Cell_HeightSize;
        
            float fPlusW = child.transform.localScale.x- standbyCellsct.Cell_WidthSize;
            float fPlusH = child.transform.localScale.y - standbyCellsct.Cell_HeightSize;
 if(blockinfo.nBlockCellX >0)
                vec.x = child.transform.position.x  - fPlusW*(blockinfo.nBlockCellX-nMinFirstX);
                
            if(blockinfo.nBlockCellY >0)
                vec.y = child.transform.position.y - fPlusH*(blockinfo.nBlockCellY-nMinFirstY);

            child.transform.position = vec;
            child.transform.localScale = new Vector3(fChangeW,fChangeH,1);
        }
    }
    
    /// <summary>
    /// A point is inside a cell when it lies strictly within half a cell of the cell centre on both
    /// axes; inactive cells never match. Example: a cell at x 2 with width 1 accepts x between 1.5
    /// and 2.5, not the edges.
    /// </summary>
    bool BlockByMainGridCell_HalfSizeChecked(Vector3 _vecBlockPos, Vector3 _vecMainCellPos , bool MainCellActive)
    {
        if(MainCellActive == false)
            return false;
        
        float CellHalfSizW = MainBackGrid.Cell_WidthSize/2;
        float CellHalfSizH = MainBackGrid.Cell_HeightSize/2;
        
        if(_vecBlockPos.x > _vecMainCellPos.x  - CellHalfSizW && _vecBlockPos.y > _vecMainCellPos.y - CellHalfSizH
        && _vecBlockPos.x < _vecMainCellPos.x + CellHalfSizW && _vecBlockPos.y < _vecMainCellPos.y + CellHalfSizH)
        {
            return true;
        }
            
        return false;
    }
    
    /// <summary>
    /// Counts the active main cells that hold at least one piece of the held group and returns true
    /// only when that count equals the number of pieces, so two pieces inside one cell make the
    /// check fail.
    /// </summary>
    bool PuzzelGroupBlock_MainGridCheck()
    {
        int nGroupOverlapCnt = 0;
        foreach(Transform child in MainBackGrid.transform)
        {
            var mainGridPos = child.position;
            foreach(Transform childBlock in touchObj.transform.parent.transform)
            {
                var Blockpos = childBlock.position;
                if(BlockByMainGridCell_HalfSizeChecked(Blockpos,mainGridPos,child.gameObject.active))
                {
                    nGroupOverlapCnt +=1;
                    break;
                }
            }
        }
         
        if(touchObj.transform.parent.childCount == nGroupOverlapCnt)
        {
            return true;
        }
            
        return false;
    }
    
    /// <summary>
    /// The stage is cleared when every main cell is either inactive or checked. Example: 20 cells
    /// with 4 inactive and 16 checked gives 16 + 4 = 20, a clear. On a clear bIsClearState stays
    /// set until StageClear; otherwise it drops back and all three clear popups are hidden.
    /// </summary>
    bool ClearCheck()
    {
        if(bIsClearState == true)
            return false;
        
        bIsClearState = true;
        int nCheckingCnt = 0;
        int nActiveFalseCount =0; 
        foreach(Transform child in MainBackGrid.transform)
        {
            BlockInfo blockinfo = child.GetComponent<BlockInfo>();
            if(blockinfo.bIsActive == false)
                nActiveFalseCount += 1;
            
            if(blockinfo.bIsChecked == true)
                nCheckingCnt += 1;
        }
             
        if(MainBackGrid.transform.childCount == nCheckingCnt + nActiveFalseCount)
        {
            SoundMngSct.inst.ShotSound(6);

            GameMng.Instance.m_bIsRestart =true;
            bIsClearPopupTime = true;
            Invoke("StageClear", 0.5f);
            return true;
        }
        else
        {
        inGameUIMngSct.ClearPopupActive(false);
            inGameUIMngSct.ClearPopup2Active(false);
            inGameUIMngSct.ClearPopup3Active(false);
            bIsClearState = false;
            return false;
        }
    }

    /// <summary>
    /// Compares the shape formed by all checked main cells with the stored solution pieces of every
    /// group under BlockMng. Each checked cell's offset from the smallest checked column and row is
    /// matched against every stored piece, and the result is true when the number of matches equals
    /// the total stored piece count. Example: checked cells (3,2),(4,2),(3,3),(4,3) give offsets
    /// (0,0),(1,0),(0,1),(1,1); if the stored pieces are exactly these four, there are 4 matches
    /// out of 4.
    /// </summary>
    bool Mode3ClearCheck(BlockInfo _groupBlockInfo)
    {
        // Stage data is looked up by "ChapterKey" and "StageKey" followed by the current chapter
        // and stage numbers.
        string ChapKey = "ChapterKey" + GameMng.Instance.nCurChapterNum;
        string StageKey = "StageKey" + GameMng.Instance.nCurStageNum;
        SaveStageInfo nodeStageinfo = GameMng.Instance.dtMapInfo[ChapKey].dtStage[StageKey];

        int nMinGroupWidth = 100;
        int nMinGroupHeight = 100;

        int nNodeBlockSize = 0;
        List<GameObject> tempGroupNode = new List<GameObject>();
        foreach(Transform child in BlockMng.transform)
        {
            tempGroupNode.Add(child.gameObject);
            BlockInfo blockinfo = child.GetComponent<BlockInfo>();
            string BlockKey = "ComGroupBlock" + blockinfo.nBlockGroupNum;
            if(nodeStageinfo.dtCompleteBlock.ContainsKey(BlockKey))
            {
                // Only groups with a stored solution add their piece counts to the target total.
                nNodeBlockSize += nodeStageinfo.dtCompleteBlock[BlockKey].ltBlockPirece.Count;
            }
        }
        
        foreach(Transform child in MainBackGrid.transform)
        {
            BlockInfo blockinfo = child.GetComponent<BlockInfo>();
            if(blockinfo.bIsChecked == true)
            {
                if(nMinGroupWidth > blockinfo.nBlockCellX)
                    nMinGroupWidth = blockinfo.nBlockCellX;
                if(nMinGroupHeight > blockinfo.nBlockCellY)
                    nMinGroupHeight = blockinfo.nBlockCellY;
            }
                
        }
        int nOverlapNodeCnt = 0;
        foreach(Transform child in MainBackGrid.transform)
        {
            BlockInfo blockinfo = child.GetComponent<BlockInfo>();
            if(blockinfo.bIsChecked == true)
            {
                for(int i=0; i<tempGroupNode.Count; i++)
                {
                    BlockInfo blockinfo1 = tempGroupNode[i].GetComponent<BlockInfo>();
                    string BlockKey = "ComGroupBlock" + blockinfo1.nBlockGroupNum;
                    // A group with no stored solution is skipped; later groups are still counted.
                    if(nodeStageinfo.dtCompleteBlock.ContainsKey(BlockKey)==false)
                        continue;
                    
                    for(int j =0; j <nodeStageinfo.dtCompleteBlock[BlockKey].ltBlockPirece.Count; j++)
                    {
                        if((blockinfo.nBlockCellX - nMinGroupWidth) == nodeStageinfo.dtCompleteBlock[BlockKey].ltBlockPirece[j].nPointX
                            && (blockinfo.nBlockCellY - nMinGroupHeight) == nodeStageinfo.dtCompleteBlock[BlockKey].ltBlockPirece[j].nPointY)
                        {
                            nOverlapNodeCnt++;   
                        }
                    }
                }
            }
        }
             
        if(nNodeBlockSize == nOverlapNodeCnt)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A group with a stored solution is added once to CheckHintList when the corner it snapped to
    /// equals its stored main grid point; a group with no stored solution is ignored.
    /// </summary>
    void ComplitBlockHintCheck(BlockInfo _groupBlockInfo, int _nHintMinX , int _nHintMinY)
    {
        string ChapKey = "ChapterKey" + GameMng.Instance.nCurChapterNum;
        string StageKey = "StageKey" + GameMng.Instance.nCurStageNum;
        SaveStageInfo nodeStageinfo = GameMng.Instance.dtMapInfo[ChapKey].dtStage[StageKey];

        string BlockKey = "ComGroupBlock" + _groupBlockInfo.nBlockGroupNum;

        if(nodeStageinfo.dtCompleteBlock.ContainsKey(BlockKey) == false)
            return;
        
        int nComblockX = nodeStageinfo.dtCompleteBlock[BlockKey].nMainGridPoinX;
        int nComblockY = nodeStageinfo.dtCompleteBlock[BlockKey].nMainGridPoinY;

        if(_nHintMinX == nComblockX && _nHintMinY == nComblockY)
        {
            if(GameMng.Instance.CheckHintList.Contains(_groupBlockInfo.nBlockGroupNum) == false)
                GameMng.Instance.CheckHintList.Add(_groupBlockInfo.nBlockGroupNum);
        }
    }

    /// <summary>
    /// Starts the clear path directly, without the clear sound or any board check.
    /// </summary>
    public void onClickChitStageClear()
    {
        GameMng.Instance.m_bIsRestart = true;

        bIsClearPopupTime = true;
        Invoke("StageClear", 0.5f);
    }

    public void StageClear()
    {
        Debug.Log("StageClear");

        // Input is accepted again from here.
        bIsClearPopupTime = false;
        // A first clear picks one reward popup, saves the clear and may show an unlock popup; a
        // replay only shows the plain clear popup.
        if(UserMng.Instance.GetIsClearTheStage(GameMng.Instance.nCurChapterNum, GameMng.Instance.nCurStageNum)==false)
        {
            Debug.Log("StageClear1");

            // The hint-plus test comes first, so a stage that passes both tests, such as stage 10,
            // gets only the hint reward.
            if(CheckIsHintPlusStage(GameMng.Instance.nCurStageNum))
            {
                UserMng.Instance.StageClearByHintPlus();
                inGameUIMngSct.ClearPopup2Active(true);
            }
            else if(GetIsBlockGetStage(GameMng.Instance.nCurStageNum))
            {
                // Skin sets cover 20 stages each: chapter-plus-stage number 45 gives (45 - 1) / 20
                // + 1 = 3.
                int nGrp = ((GameMng.Instance.GetChapterPlusStageNum() - 1)/20) + 1;
                List<int> tempStageList = UserMng.Instance.GetStageNumByBlockSkinSet(nGrp);
                
                
                inGameUIMngSct.ClearPopup3Active(true);

                // Update passes this count to BlockSkinDirection on the next release while
                // m_bisBlockSkinEffect is set.
                nAddBlockNum = tempStageList.Count;

                UserMng.Instance.BlockSkinDataSave(nGrp, tempStageList.Count);
                inGameUIMngSct.BlockSkinDirection1(nAddBlockNum);

                GameMng.Instance.m_bisBlockSkinEffect =true;
            }
            else
            {
                inGameUIMngSct.ClearPopupActive(true);
            }

            inGameUIMngSct.SetClearPopupChapterStage();

            // Saved only after the reward checks, because GetIsBlockGetStage returns false once
            // the stage is recorded as cleared.
            UserMng.Instance.UserDataSave(GameMng.Instance.nCurChapterNum,GameMng.Instance.nCurStageNum);

            // When the total clear count equals an unlock count, the popup is switched off and on
            // so it is enabled again even if already shown, then labelled with that chapter name.
            if(UserMng.Instance.GetAllClearCount() == GameMng.Instance.nDoubleOpenCnt)
            {
                PopupObj.SetActive(false);
                PopupObj.gameObject.SetActive(true);
                PopupObj.transform.Find("ChapterName").GetComponent<UnityEngine.UI.Text>().text =  "Double";
            }
            else if(UserMng.Instance.GetAllClearCount() == GameMng.Instance.nFakeOpenCnt)
            {
                
                PopupObj.SetActive(false);
                PopupObj.gameObject.SetActive(true);
                PopupObj.transform.Find("ChapterName").GetComponent<UnityEngine.UI.Text>().text =  "Fake";
            }

            else if(UserMng.Instance.GetAllClearCount() == GameMng.Instance.nUnseenOpenCnt)
            {
                
                PopupObj.SetActive(false);
                PopupObj.gameObject.SetActive(true);
                PopupObj.transform.Find("ChapterName").GetComponent<UnityEngine.UI.Text>().text =  "Unseen";
            }
        }
        else
        {
            inGameUIMngSct.SetClearPopupChapterStage();
            
            inGameUIMngSct.ClearPopupActive(true);
        }

        // 클리어가 저장된 뒤의 클리어 수로 업적과 점수를 올린다
        Singleton<GpgsMng>.GetInstance.ProgressiveAchievement(AchievementType.PlayCount, 0);
        Singleton<GpgsMng>.GetInstance.PostScore();

        SoundMngSct.inst.ShotSound(2);
        
        // Reopens ClearCheck for the next board.
        bIsClearState = false;
    }

    /// <summary>
    /// True for stages 10, 30, 50 and so on.
    /// </summary>
    bool CheckIsHintPlusStage(int _nStage)
    {
        if(_nStage%20 == 10)
            return true;

        return false;
    }

    /// <summary>
    /// Already cleared stages never give a block. Otherwise stage % 20 == 9 qualifies, and the rest
    /// alternates by runs of five: when stage/5 is even odd stages qualify, when it is odd even
    /// stages qualify, and multiples of 5 always do. Examples: 3 yes, 4 no, 6 yes, 7 no, 9 yes, 19
    /// no.
    /// </summary>
    bool GetIsBlockGetStage(int nStageNum)
    {
        int nChapNum = GameMng.Instance.nCurChapterNum;

        if( UserMng.Instance.GetIsClearTheStage(nChapNum, nStageNum))
            return false;
        
        if(nStageNum%20 == 9)
            return true;

        if((nStageNum/5) % 2 == 0)
        {
            if(nStageNum%2 == 1)
                return true;

            if(nStageNum%5 == 0)
                return true;
        }
        else if((nStageNum/5) % 2 == 1)
        {
            if(nStageNum%2 == 0)
                return true;
            if(nStageNum%5 == 0)
                return true;
        }

        return false;
    }
}

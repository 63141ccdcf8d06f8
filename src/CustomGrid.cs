/*
 * Builds grids of prefab cells in world space and stores each cell's column and row in its
 * BlockInfo component. Awake builds a grid under this object from the inspector counts and sizes,
 * either centred on the screen or laid out from the origin. CreateDataGrid instead reads sizes and
 * counts from GameMng's map data for the current chapter and stage, and builds either the main
 * grid, whose cells are shown or hidden from the stage's arrMainGridCellActive, or the standby
 * deploy grid. deleteGrid destroys those cells; on the editor side it can first gather the objects
 * sitting on main-grid cells into moveObjList, and a later CreateDataGrid with bIsMoveParent hangs
 * them back on the cell with the same coordinates.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CustomGrid : MonoBehaviour
{
    /// <summary>
    /// Cell template for every grid except in-game deploy cells; the centred and main paths read
    /// its SpriteRenderer and every path reads its BlockInfo, so the prefab needs both.
    /// </summary>
    public GameObject prefab = null;
    /// <summary>
    /// Used only for deploy cells when CreateDataGrid runs with bIsIngame true.
    /// </summary>
    public GameObject IngameDeployPrefab = null;
    /// <summary>
    /// Indexed [row, column], so height comes first: GridCell[j, i] is row j, column i.
    /// </summary>
    public GameObject[,] GridCell { get; set; }
    /// <summary>
    /// CreateDataGrid overwrites both counts from map data, and GridColerA_Zero loops over them, so
    /// they must match GridCell's current dimensions.
    /// </summary>
    public int Cell_WidthCnt = 0;
    public int Cell_HeightCnt = 0;

    /// <summary>
    /// Cell spacing in world units, also used directly as each cell's localScale.
    /// </summary>
    public float Cell_WidthSize = 0;
    public float Cell_HeightSize = 0;

    /// <summary>
    /// Chooses the screen-centred layout in CreateGrid instead of the origin-based one.
    /// </summary>
    public bool bIsCenter = false;

    /// <summary>
    /// Bounds of the cell positions, widened as grids are built; nothing here resets them, so they
    /// carry over from one build to the next.
    /// </summary>
    private float minXPos = 0f;
    private float minYPos = 0f;
    private float maxXPos = 0f;
    private float maxYPos = 0f;

    public float fMainGridAddPositionX = 0f;
    public float fMainGridAddPositionY = 0f;

    private float DeployGridAddPointY = 0.5f;
            
    /// <summary>
    /// Holds objects lifted off editor main-grid cells by deleteGrid until CreateDataGrid reparents
    /// them; the main-grid build clears it afterwards.
    /// </summary>
    private List<GameObject> moveObjList = null;

    /// <summary>
    /// Makes a new 2D array of the same element type and copies the overlapping rows and columns,
    /// so each kept value stays in its [row, column] cell: with 3 columns resized to 4, old [1,0]
    /// is new [1,0] and column 3 starts empty. Throws ArgumentException when the rank differs from
    /// newSizes.Length.
    /// </summary>
    private static System.Array ResizeArray(System.Array arr, int[] newSizes)
    {
        if (newSizes.Length != arr.Rank)
            throw new System.ArgumentException("arr must have the same number of dimensions " +
                                               "as there are elements in newSizes", "newSizes");

        // ConstrainedCopy treats both arrays as flat row-major sequences, so row j starts at j
        // times the column count in each; resizing 2x3 to 3x4 copies row 1 from offset 3 to offset
        // 4, three values long.
        var temp = System.Array.CreateInstance(arr.GetType().GetElementType(), newSizes);
        int nRows = Math.Min(arr.GetLength(0), newSizes[0]);
        int length = Math.Min(arr.GetLength(1), newSizes[1]);
        for (int j = 0; j < nRows; j++)
            System.Array.ConstrainedCopy(arr, j * arr.GetLength(1), temp, j * newSizes[1], length);
        return temp;
    }

    /// <summary>
    /// The list is created before the first build so deleteGrid and CreateDataGrid can use it at
    /// once; the grid is then built from the inspector values.
    /// </summary>
    void Awake()
    {
        moveObjList = new List<GameObject>();
        CreateGrid();
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    

    /// <summary>
    /// Maps a cell height to the Y offset of the editor deploy grid. Thresholds are tried from the
    /// top and the first match wins: 0.6 gives 0.24, 0.52 gives 0.36, 0.47 gives 0.28, and anything
    /// under 0.25 returns 0.
    /// </summary>
    public float GetDeployGridScaleByAdViewPosy2(float fDeployScale)
    {
        float fScale = 0;
        if (fDeployScale >= 0.65f)
            fScale = 0.22f;
        else if (fDeployScale >= 0.55f)
            fScale = 0.24f;
        else if (fDeployScale >= 0.5f)
            fScale = 0.36f;
        else if(fDeployScale >= 0.45f)
            fScale = 0.28f;
        else if (fDeployScale >= 0.4f)
            fScale = 0.3f;
        else if(fDeployScale >= 0.35f)
            fScale = 0.32f;
        else if (fDeployScale >= 0.3f)
            fScale = 0.34f;
        else if (fDeployScale >= 0.25f)
            fScale = 0.36f;

        return fScale;
    }

    /// <summary>
    /// Instantiates Cell_HeightCnt by Cell_WidthCnt cells, scales each to the cell size and tags it
    /// with its coordinates; the centred layout also dims each cell to alpha 0.2.
    /// </summary>
    public void CreateGrid()
    {
        if(bIsCenter)
        {
            GridCell = new GameObject[Cell_HeightCnt, Cell_WidthCnt];

            // Half the camera's view in world units: orthographicSize 5 with aspect 1.6 gives 10
            // by 16, halved to 5 and 8.
            float worldScreenHeight = Camera.main.orthographicSize * 2;
            float worldScreenWidth = worldScreenHeight * Camera.main.aspect;

            worldScreenHeight /= 2;
            worldScreenWidth /= 2;

            float addPosX = 0;
            // With an even column count the whole row shifts right by half a cell, as the trace on
            // the next lines shows.
            if(Cell_WidthCnt % 2 == 0)
            {
                addPosX = Cell_WidthSize / 2;
            }

            for (int j = 0; j < Cell_HeightCnt; j++)
            {
                for (int i = 0; i < Cell_WidthCnt; i++)
                {
                    // Cell_WidthCnt / 2 is integer division. Half-width 8, cell size 1: five
                    // columns give LX = 8 - 2 = 6 and cells at 6 to 10; four columns give LX = 6
                    // plus the 0.5 shift, so cells at 6.5 to 9.5.
                    float LX = worldScreenWidth - (Cell_WidthCnt / 2 * Cell_WidthSize);
                    float LY = worldScreenHeight - (Cell_HeightCnt / 2 * Cell_HeightSize);

                    Vector3 newPos = new Vector3(LX + (i * Cell_WidthSize) + addPosX, LY + (j * Cell_HeightSize), 0);
                    // Cells are placed at a world position and then parented, and assigning
                    // transform.parent keeps that world position.
                    GridCell[j, i] = Instantiate(prefab, newPos, Quaternion.identity);

                    GridCell[j, i].transform.parent = transform;

                    SpriteRenderer sr = GridCell[j, i].GetComponent<SpriteRenderer>();

                    // Alpha 0.2 draws the cell as a faint overlay without touching its colour.
                    Color colorA = sr.color;
                    colorA.a = 0.2f;
                    sr.color = colorA;

                    Transform newScal = GridCell[j, i].GetComponent<Transform>();
                    newScal.localScale = new Vector3(Cell_WidthSize, Cell_HeightSize, 1);


                    // A bound still at exactly 0 counts as unset and takes the current position
                    // before the min and max tests below.
                    if (minXPos == 0)
                        minXPos = newPos.x;

                    if (minYPos == 0)
                        minYPos = newPos.y;

                    if (maxXPos == 0)
                        maxXPos = newPos.x;

                    if (maxYPos == 0)
                        maxYPos = newPos.y;

                    if (minXPos > newPos.x)
                        minXPos = newPos.x;

                    if (minYPos > newPos.y)
                        minYPos = newPos.y;

                    if (maxXPos < newPos.x)
                        maxXPos = newPos.x;

                    if (maxYPos < newPos.y)
                        maxYPos = newPos.y;

                    // Column i goes to nBlockCellX and row j to nBlockCellY, the reverse of
                    // GridCell's index order.
                    BlockInfo newBI = GridCell[j, i].GetComponent<BlockInfo>();
                    newBI.nBlockCellX = i;
                    newBI.nBlockCellY = j;
                }
            }
        }
        else
        {
            // Origin-based layout: cell (j, i) sits at (i * width, j * height), and the bounds are
            // compared only against their existing values.
            GridCell = new GameObject[Cell_HeightCnt, Cell_WidthCnt];

            float worldScreenHeight = Camera.main.orthographicSize * 2;
            float worldScreenWidth = worldScreenHeight * Camera.main.aspect;

            for (int j = 0; j < Cell_HeightCnt; j++)
            {
                for (int i = 0; i < Cell_WidthCnt; i++)
                {
                    Vector3 newPos = new Vector3((i * Cell_WidthSize), (j * Cell_HeightSize), 0);                
                    GridCell[j, i] = Instantiate(prefab, newPos, Quaternion.identity);

                    GridCell[j, i].transform.parent = transform;

                    Transform newScal = GridCell[j, i].GetComponent<Transform>();
                    newScal.localScale = new Vector3(Cell_WidthSize, Cell_HeightSize, 1);

                    if (minXPos > newPos.x)
                        minXPos = newPos.x;

                    if (minYPos > newPos.y)
                        minYPos = newPos.y;

                    if (maxXPos < newPos.x)
                        maxXPos = newPos.x;

                    if (maxYPos < newPos.y)
                        maxYPos = newPos.y;

                    BlockInfo newBI = GridCell[j, i].GetComponent<BlockInfo>();
                    newBI.nBlockCellX = i;
                    newBI.nBlockCellY = j;
                }
            }
        }
    }

    /// <summary>
    /// bIsIngame picks the in-game or editor scene objects, bIsMain builds the main grid instead of
    /// the deploy grid, _bIsRestart stops cleared stages from marking cells checked, and
    /// bIsMoveParent reattaches objects gathered by deleteGrid.
    /// </summary>
    public void CreateDataGrid(bool bIsIngame, bool bIsMain, bool _bIsRestart = false, bool bIsMoveParent = false)
    {
        GameObject go = null;
        GameObject deployGrid = null;
        if(bIsIngame)
        {
            // GameObject.Find searches active objects by name; these parents must exist, since go
            // and deployGrid are used without null checks.
            go = GameObject.Find("MainBackGrid");
            deployGrid = GameObject.Find("StandbyGrid");
        }
        else
        {
            go = GameObject.Find("EditMainBackGrid");
            deployGrid = GameObject.Find("EditStandbyGrid");
        }

        // Keys are plain concatenations, so chapter 2, stage 5 reads
        // dtMapInfo["ChapterKey2"].dtStage["StageKey5"].
        var chapterKey = "ChapterKey" + GameMng.Instance.nCurChapterNum;
        var stageKey = "StageKey" + GameMng.Instance.nCurStageNum;

        // The stage offset is added to the parent's current position, so each call moves it by the
        // offset again.
        Vector3 pos = go.transform.position;
        pos.x += (float)GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].fMainGridAddPositionX;
        pos.y += (float)GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].fMainGridAddPositionY;

        go.transform.position = pos;

        if (bIsMain)
        {
            // Reset here and incremented below for each main cell hidden in game.
            GameMng.Instance.nMainGridActiveFalseCnt = 0;

            Cell_WidthSize = (float)GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].fMainGridCellSizeX;
            Cell_HeightSize = (float)GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].fMainGridCellSizeY;

            Cell_WidthCnt = GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].nMainGridCellCntX;
            Cell_HeightCnt = GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].nMainGridCellCntY;

            // A zero count from the map data falls back to 10 so the main grid is never empty.
            // The stage keeps the 10 too, so its saved counts match its active map.
            if (Cell_WidthCnt == 0)
            {
                Cell_WidthCnt = 10;
                GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].nMainGridCellCntX = 10;
            }

            if (Cell_HeightCnt == 0)
            {
                Cell_HeightCnt = 10;
                GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].nMainGridCellCntY = 10;
            }
            // Same centred layout as CreateGrid, but cells are parented to the main back-grid
            // object instead of this one.
            GridCell = new GameObject[Cell_HeightCnt, Cell_WidthCnt];

            float worldScreenHeight = Camera.main.orthographicSize * 2;
            float worldScreenWidth = worldScreenHeight * Camera.main.aspect;

            worldScreenHeight /= 2;
            worldScreenWidth /= 2;

            float addPosX = 0;
            if (Cell_WidthCnt % 2 == 0)
            {
                addPosX = Cell_WidthSize / 2;
            }

            for (int j = 0; j < Cell_HeightCnt; j++)
            {
                for (int i = 0; i < Cell_WidthCnt; i++)
                {
                    float LX = worldScreenWidth - (Cell_WidthCnt / 2 * Cell_WidthSize);
                    float LY = worldScreenHeight - (Cell_HeightCnt / 2 * Cell_HeightSize);

                    Vector3 newPos = new Vector3(LX + (i * Cell_WidthSize) + addPosX, LY + (j * Cell_HeightSize), 0);
                    GridCell[j, i] = Instantiate(prefab, newPos, Quaternion.identity);

                    GridCell[j, i].transform.parent = go.transform;

                    SpriteRenderer sr = GridCell[j, i].GetComponent<SpriteRenderer>();

                    Color colorA = sr.color;
                    colorA.a = 0.2f;
                    sr.color = colorA;

                    Transform newScal = GridCell[j, i].GetComponent<Transform>();
                    newScal.localScale = new Vector3(Cell_WidthSize, Cell_HeightSize, 1);

                    if (minXPos == 0)
                        minXPos = newPos.x;

                    if (minYPos == 0)
                        minYPos = newPos.y;

                    if (maxXPos == 0)
                        maxXPos = newPos.x;

                    if (maxYPos == 0)
                        maxYPos = newPos.y;

                    if (minXPos > newPos.x)
                        minXPos = newPos.x;

                    if (minYPos > newPos.y)
                        minYPos = newPos.y;

                    if (maxXPos < newPos.x)
                        maxXPos = newPos.x;

                    if (maxYPos < newPos.y)
                        maxYPos = newPos.y;

                    BlockInfo newBI = GridCell[j, i].GetComponent<BlockInfo>();
                    newBI.nBlockCellX = i;
                    newBI.nBlockCellY = j;
                    // Every cell starts unchecked; it becomes checked only when the stage is
                    // already cleared and this is not a restart.
                    newBI.bIsChecked = false;

                    if (!_bIsRestart && UserMng.Instance.GetIsClearTheStage(GameMng.Instance.nCurChapterNum, GameMng.Instance.nCurStageNum) )
                        newBI.bIsChecked = true;

                    // Any gathered object whose BlockInfo coordinates match this cell is moved
                    // under it, snapped to the cell's centre and given unit local scale; several
                    // objects with the same coordinates all land on the same cell.
                    if (bIsMoveParent)
                    {
                        for (int objCnt = 0; objCnt < moveObjList.Count; objCnt++)
                        {
                            BlockInfo bInfo = moveObjList[objCnt].GetComponent<BlockInfo>();
                            if (newBI.nBlockCellX == bInfo.nBlockCellX &&
                                newBI.nBlockCellY == bInfo.nBlockCellY)
                            {
                                moveObjList[objCnt].transform.parent = GridCell[j, i].transform;
                                moveObjList[objCnt].transform.localPosition = new Vector3(0f, 0f, 0f);
                                moveObjList[objCnt].transform.localScale = new Vector3(1f, 1f, 1f);
                            }
                        }
                    }

                    // The saved activity array is created all false or resized to the current
                    // counts on every cell pass. Growing a 10x10 array to 12 rows adds rows 10 and
                    // 11 as false, so those cells start inactive.
                    if(GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].arrMainGridCellActive == null)
                    {                        
                        GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].arrMainGridCellActive = new bool[Cell_HeightCnt, Cell_WidthCnt];
                    }
                    else
                    {
                        GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].arrMainGridCellActive = ResizeArray(GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].arrMainGridCellActive, new[] { Cell_HeightCnt, Cell_WidthCnt }) as bool[,];
                    }

                    // In game an active cell is shown at alpha 0.2; in the editor it is only
                    // flagged, keeping the 0.2 alpha set above.
                    if (GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].arrMainGridCellActive[j, i])
                    {
                        if (bIsIngame)
                        {                            
                            GridCell[j, i].SetActive(true);                            
                            SpriteRenderer sr2 = GridCell[j, i].GetComponent<SpriteRenderer>();
                            Color colorA2 = sr2.color;
                            colorA2.a = 0.2f;
                            sr2.color = colorA2;

                            newBI.bIsActive = true;
                        }
                        else
                        {
                            newBI.bIsActive = true;
                        }
                    }
                    else
                    {
                        // In game an inactive cell is switched off and counted; in the editor it
                        // stays enabled but is made fully transparent.
                        if (bIsIngame)
                        {
                            GridCell[j, i].SetActive(false);
                            newBI.bIsActive = false;
                            GameMng.Instance.nMainGridActiveFalseCnt++;
                        }
                        else
                        {
                            newBI.bIsActive = false;
                            SpriteRenderer sr2 = GridCell[j, i].GetComponent<SpriteRenderer>();
                            Color colorA2 = sr2.color;
                            colorA2.a = 0;
                            sr2.color = colorA2;
                        }
                    }
                }
            }

            // Cleared so the same objects are not reattached by a later build.
            moveObjList.Clear();
        }
        else
        {
            // Deploy grid: sizes and counts come from the stage's deploy fields, with no fallback
            // for zero counts.
            Cell_WidthSize = (float)GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].fDeployGridCellSizeX;
            Cell_HeightSize = (float)GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].fDeployGridCellSizeY;

            Cell_WidthCnt = GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].nDeployGridCellCntX;
            Cell_HeightCnt = GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].nDeployGridCellCntY;

            // Only the case where both counts are zero returns early; with one of them zero the
            // array has an empty dimension and the loops create nothing.
            if (Cell_WidthCnt == 0 && Cell_HeightCnt == 0)
                return;

            GridCell = new GameObject[Cell_HeightCnt, Cell_WidthCnt];

            float worldScreenHeight = Camera.main.orthographicSize * 2;
            float worldScreenWidth = worldScreenHeight * Camera.main.aspect;

            for (int j = 0; j < Cell_HeightCnt; j++)
            {
                for (int i = 0; i < Cell_WidthCnt; i++)
                {
                    Vector3 newPos;
                    // Each row is raised by an offset based on the cell height. In the editor,
                    // height 0.5 with j = 2 gives 2 * 0.5 + 0.36 = 1.36.
                    if(bIsIngame)
                        newPos = new Vector3((i * Cell_WidthSize), (j * Cell_HeightSize) + GameMng.Instance.GetDeployGridScaleByAdViewPosy(Cell_HeightSize), 0);
                    else
                        newPos = new Vector3((i * Cell_WidthSize), (j * Cell_HeightSize) + GetDeployGridScaleByAdViewPosy2(Cell_HeightSize), 0);

                    if(bIsIngame)
                        GridCell[j, i] = Instantiate(IngameDeployPrefab, newPos, Quaternion.identity);
                    else
                        GridCell[j, i] = Instantiate(prefab, newPos, Quaternion.identity);

                    // Parenting after Instantiate keeps the computed world position under the
                    // standby grid object.
                    GridCell[j, i].transform.parent = deployGrid.transform;

                    Transform newScal = GridCell[j, i].GetComponent<Transform>();
                    newScal.localScale = new Vector3(Cell_WidthSize, Cell_HeightSize, 1);

                    if (minXPos > newPos.x)
                        minXPos = newPos.x;

                    if (minYPos > newPos.y)
                        minYPos = newPos.y;

                    if (maxXPos < newPos.x)
                        maxXPos = newPos.x;

                    if (maxYPos < newPos.y)
                        maxYPos = newPos.y; 

                    BlockInfo newBI = GridCell[j, i].GetComponent<BlockInfo>();
                    newBI.nBlockCellX = i;
                    newBI.nBlockCellY = j;
                }
            }
        }
    }

    /// <summary>
    /// Sets alpha 0 on every cell in GridCell, so it must run after a build whose counts still
    /// match the array.
    /// </summary>
    public void GridColerA_Zero()
    {
        for (int j = 0; j < Cell_HeightCnt; j++)
        {
            for (int i = 0; i < Cell_WidthCnt; i++)
            {
                SpriteRenderer sr = GridCell[j, i].GetComponent<SpriteRenderer>();

                Color colorA = sr.color;
                colorA.a = 0;
                sr.color = colorA;

            }
        }
    }

    /// <summary>
    /// Destroys every cell under the main and standby grid objects of the chosen side.
    /// </summary>
    public void deleteGrid(bool bIsIngame, bool bIsMoveParent = false)
    {
        if(bIsIngame)
        {
            GameObject bgGrid = GameObject.Find("MainBackGrid");
            GameObject deployGrid = GameObject.Find("StandbyGrid");

            // Destroy is deferred to the end of the frame, so iterating the live child list here
            // is safe.
            foreach (Transform child in bgGrid.transform)
            {
                // The in-game path gathers nothing, so moveObjList keeps whatever it held.
                Destroy(child.gameObject);
            }

            foreach (Transform child in deployGrid.transform)
            {
                Destroy(child.gameObject);
            }
        }
        else
        {
            // With bIsMoveParent the list is emptied first, so it ends up holding only this pass's
            // objects.
            if (bIsMoveParent)
            {
                if (moveObjList == null)
                {
                    moveObjList = new List<GameObject>();
                }

                moveObjList.Clear();
            }

            GameObject bgGrid = GameObject.Find("EditMainBackGrid");
            GameObject deployGrid = GameObject.Find("EditStandbyGrid");

            foreach (Transform child in bgGrid.transform)
            {
                if(bIsMoveParent)
                {
                    foreach (Transform objChild in child.transform)
                    {
                        // Each gathered object is placed at the world origin and stays a child of
                        // the cell being destroyed, so CreateDataGrid with bIsMoveParent has to
                        // reparent it in the same frame, before the deferred destruction takes it
                        // along with the cell.
                        objChild.gameObject.transform.position = new Vector3(0, 0, 0);
                        moveObjList.Add(objChild.gameObject);
                    }
                }

                Destroy(child.gameObject);
            }

            // Standby cells are destroyed without gathering their children.
            foreach (Transform child in deployGrid.transform)
            {
                Destroy(child.gameObject);
            }
        }
    }
}

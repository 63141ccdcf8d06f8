/*
 * Builds the starting puzzle pieces, each one a group of three cells out of a 2x2 shape, for a
 * standby area. Start caches the CustomGrid from ObjStandByGrid, and CreateBlock then reads that
 * grid's cell positions and cell size. Each cell is made from a prefab and placed at a standby
 * grid cell. It is then tagged with its cell coordinate through BlockInfo and parented under a new
 * empty group object. Last, the group is moved to a fixed spot and given a PuzzleBluckInfo that
 * records that spot. Start must run before CreateBlock, and the grid must be at least 2x2.
 */
using UnityEngine;
using Spine.Unity;

public class GameBlockMng : MonoBehaviour
{
    /// <summary>
    /// Prefab for the sprite-based cells; CreateBlock reads its SpriteRenderer and BlockInfo
    /// without null checks, so both components must be on it.
    /// </summary>
    public GameObject prefab;
    /// <summary>
    /// Prefab for the Spine-animated cells; it must carry BlockInfo and SkeletonAnimation, because
    /// both are fetched and used at once.
    /// </summary>
    public GameObject prefabSpine;

    /// <summary>
    /// In the sprite branch each group uses one sprite for all three of its cells: BlockSpr01 for
    /// the first group up to BlockSpr04 for the fourth.
    /// </summary>
    public Sprite BlockSpr01;
    public Sprite BlockSpr02;
    public Sprite BlockSpr03;
    public Sprite BlockSpr04;

    /// <summary>
    /// Scene object that must hold a CustomGrid component; it is only read in Start.
    /// </summary>
    public GameObject ObjStandByGrid;

    /// <summary>
    /// CreateBlock indexes GridCell[0..1, 0..1] and reads Cell_WidthSize and Cell_HeightSize from
    /// this. If CreateBlock runs before Start, this is still null and the first access throws.
    /// </summary>
    private CustomGrid scrStandbyGrid;
    
    // Start is called before the first frame update
    void Start()
    {
        // GetComponent returns null when ObjStandByGrid has no CustomGrid, and the failure then
        // shows up later inside CreateBlock.
        scrStandbyGrid = ObjStandByGrid.GetComponent<CustomGrid>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void CreateBlock()
    {
        // Chooses between Spine-animated cells (true) and plain sprite cells (false); as written
        // it is set to true.
        bool bType = true;

        if (bType == true)
        {
            // A new GameObject starts at the world origin with identity rotation and unit scale,
            // so it serves as a neutral container whose later move carries all its cells.
            GameObject objBlockGroup01 = new GameObject();
            
            // The first GridCell index matches nBlockCellY and the second matches nBlockCellX.
            // GridCell[1,0] here is tagged X 0, Y 1, and that pairing holds for every cell in this
            // method.
            GameObject objBlw = Instantiate(prefabSpine, scrStandbyGrid.GridCell[1,0].transform.position, Quaternion.identity);
            // Assigning transform.parent keeps the world position, so the group stays at the
            // origin while it becomes a child of this manager.
            objBlockGroup01.transform.parent = transform;
            // The cell keeps its world position, the grid cell's position, so its local offset
            // inside the group at the origin equals that grid cell position.
            objBlw.transform.parent = objBlockGroup01.transform;
            // Scale is set after parenting, so it is local and relative to the group's unit scale;
            // X and Y take the cell width and height, and Z stays 1.
            objBlw.transform.localScale = new Vector3(scrStandbyGrid.Cell_WidthSize, scrStandbyGrid.Cell_HeightSize, 1);

            // The cell's coordinate inside its 2x2 shape; the first group fills (0,1), (1,0) and
            // (1,1) and leaves (0,0) empty.
            BlockInfo blInfo = objBlw.GetComponent<BlockInfo>();
            blInfo.nBlockCellX = 0;
            blInfo.nBlockCellY = 1;

            SkeletonAnimation bgAni = objBlw.GetComponent<SkeletonAnimation>();
            // The skin is set before the animation name, so the animation starts with the face_01
            // skin already applied.
            bgAni.Skeleton.SetSkin("face_01");
            // Assigning AnimationName on a SkeletonAnimation starts that animation; all three
            // cells of this group share block_01.
            bgAni.AnimationName = "block_01";


            // The second cell: GridCell[0,1] is tagged X 1, Y 0, by the same row/column pairing.
            GameObject objBlw02 = Instantiate(prefabSpine, scrStandbyGrid.GridCell[0, 1].transform.position, Quaternion.identity);
            objBlockGroup01.transform.parent = transform;
            objBlw02.transform.parent = objBlockGroup01.transform;
            objBlw02.transform.localScale = new Vector3(scrStandbyGrid.Cell_WidthSize, scrStandbyGrid.Cell_HeightSize, 1);

            BlockInfo blInfo02 = objBlw02.GetComponent<BlockInfo>();
            blInfo02.nBlockCellX = 1;
            blInfo02.nBlockCellY = 0;

            SkeletonAnimation bgAni02 = objBlw02.GetComponent<SkeletonAnimation>();
            bgAni02.Skeleton.SetSkin("face_01");
            bgAni02.AnimationName = "block_01";

            GameObject objBlw03 = Instantiate(prefabSpine, scrStandbyGrid.GridCell[1, 1].transform.position, Quaternion.identity);
            objBlockGroup01.transform.parent = transform;
            objBlw03.transform.parent = objBlockGroup01.transform;
            objBlw03.transform.localScale = new Vector3(scrStandbyGrid.Cell_WidthSize, scrStandbyGrid.Cell_HeightSize, 1);

            BlockInfo blInfo03 = objBlw03.GetComponent<BlockInfo>();
            blInfo03.nBlockCellX = 1;
            blInfo03.nBlockCellY = 1;

            SkeletonAnimation bgAni03 = objBlw03.GetComponent<SkeletonAnimation>();
            bgAni03.Skeleton.SetSkin("face_01");
            bgAni03.AnimationName = "block_01";

            // AddComponent attaches the info component, and the GetComponent call below returns
            // that same instance.
            objBlockGroup01.AddComponent<PuzzleBluckInfo>();
            // Moving the group shifts every child by the same amount. A cell that came from a grid
            // cell at position p now sits at p + (1, 0.5, 1).
            objBlockGroup01.transform.position = new Vector3(1.0f, 0.5f, 1.0f);
            PuzzleBluckInfo ps01 = objBlockGroup01.GetComponent<PuzzleBluckInfo>();

            // Read after the move, so vecFirstPos holds (1, 0.5, 1), the group's starting world
            // position.
            ps01.vecFirstPos = objBlockGroup01.transform.position;

            // The second group fills (0,0), (1,1) and (1,0) and leaves (0,1) empty; its cells use
            // a different animation name from the first group.
            GameObject objBlockGroup02 = new GameObject();

            GameObject objBlw04 = Instantiate(prefabSpine, scrStandbyGrid.GridCell[0, 0].transform.position, Quaternion.identity);
            objBlockGroup02.transform.parent = transform;
            objBlw04.transform.parent = objBlockGroup02.transform;
            objBlw04.transform.localScale = new Vector3(scrStandbyGrid.Cell_WidthSize, scrStandbyGrid.Cell_HeightSize, 1);

            BlockInfo blInfo04 = objBlw04.GetComponent<BlockInfo>();
            blInfo04.nBlockCellX = 0;
            blInfo04.nBlockCellY = 0;

            SkeletonAnimation bgAni04 = objBlw04.GetComponent<SkeletonAnimation>();
            bgAni04.Skeleton.SetSkin("face_01");
            bgAni04.AnimationName = "blcok_1_lime_green";


            GameObject objBlw05 = Instantiate(prefabSpine, scrStandbyGrid.GridCell[1, 1].transform.position, Quaternion.identity);
            objBlockGroup02.transform.parent = transform;
            objBlw05.transform.parent = objBlockGroup02.transform;
            objBlw05.transform.localScale = new Vector3(scrStandbyGrid.Cell_WidthSize, scrStandbyGrid.Cell_HeightSize, 1);

            BlockInfo blInfo05 = objBlw05.GetComponent<BlockInfo>();
            blInfo05.nBlockCellX = 1;
            blInfo05.nBlockCellY = 1;

            SkeletonAnimation bgAni05 = objBlw05.GetComponent<SkeletonAnimation>();
            bgAni05.Skeleton.SetSkin("face_01");
            bgAni05.AnimationName = "blcok_1_lime_green";


            GameObject objBlw06 = Instantiate(prefabSpine, scrStandbyGrid.GridCell[0, 1].transform.position, Quaternion.identity);
            objBlockGroup02.transform.parent = transform;
            objBlw06.transform.parent = objBlockGroup02.transform;
            objBlw06.transform.localScale = new Vector3(scrStandbyGrid.Cell_WidthSize, scrStandbyGrid.Cell_HeightSize, 1);

            BlockInfo blInfo06 = objBlw06.GetComponent<BlockInfo>();
            blInfo06.nBlockCellX = 1;
            blInfo06.nBlockCellY = 0;

            // Component.GetComponent searches the same GameObject, so fetching through blInfo06
            // gives the same SkeletonAnimation as fetching through objBlw06.
            SkeletonAnimation bgAni06 = blInfo06.GetComponent<SkeletonAnimation>();
            bgAni06.Skeleton.SetSkin("face_01");
            bgAni06.AnimationName = "blcok_1_lime_green";

            objBlockGroup02.AddComponent<PuzzleBluckInfo>();
            // Placed at x 2.0, one unit to the right of the first group; the groups line up at
            // whole x positions with y 0.5 and z 1.
            objBlockGroup02.transform.position = new Vector3(2.0f, 0.5f, 1.0f);
            PuzzleBluckInfo ps02 = objBlockGroup02.GetComponent<PuzzleBluckInfo>();

            // Again recorded after the move, so it stores (2, 0.5, 1).
            ps02.vecFirstPos = objBlockGroup02.transform.position;
        }
        else
        {
            // The sprite branch builds four groups with the same parenting, scaling, tagging and
            // move steps, but uses SpriteRenderer sprites in place of Spine animation.
            GameObject objBlockGroup01 = new GameObject();

            // The first sprite group fills (1,0), (1,1) and (0,0) and leaves (0,1) empty.
            GameObject objBlw = Instantiate(prefab, scrStandbyGrid.GridCell[0, 1].transform.position, Quaternion.identity);
            SpriteRenderer spr = objBlw.GetComponent<SpriteRenderer>();

            objBlockGroup01.transform.parent = transform;
            objBlw.transform.parent = objBlockGroup01.transform;

            // A sortingOrder of 1 draws these cells over renderers with a lower order in the same
            // sorting layer.
            spr.sortingOrder = 1;
            spr.sprite = BlockSpr01;
            // Scaling through spr.transform changes the same Transform as objBlw.transform, since
            // the renderer sits on that GameObject.
            spr.transform.localScale = new Vector3(scrStandbyGrid.Cell_WidthSize, scrStandbyGrid.Cell_HeightSize, 1);

            BlockInfo blInfo = objBlw.GetComponent<BlockInfo>();
            blInfo.nBlockCellX = 1;
            blInfo.nBlockCellY = 0;


            GameObject objBlw3 = Instantiate(prefab, scrStandbyGrid.GridCell[1, 1].transform.position, Quaternion.identity);
            SpriteRenderer spr3 = objBlw3.GetComponent<SpriteRenderer>();

            objBlockGroup01.transform.parent = transform;
            objBlw3.transform.parent = objBlockGroup01.transform;

            spr3.sortingOrder = 1;
            spr3.sprite = BlockSpr01;
            spr3.transform.localScale = new Vector3(scrStandbyGrid.Cell_WidthSize, scrStandbyGrid.Cell_HeightSize, 1);

            BlockInfo blInfo3 = objBlw3.GetComponent<BlockInfo>();
            blInfo3.nBlockCellX = 1;
            blInfo3.nBlockCellY = 1;


            GameObject objBlw2 = Instantiate(prefab, scrStandbyGrid.GridCell[0, 0].transform.position, Quaternion.identity);
            SpriteRenderer spr2 = objBlw2.GetComponent<SpriteRenderer>();

            objBlockGroup01.transform.parent = transform;
            objBlw2.transform.parent = objBlockGroup01.transform;

            spr2.sortingOrder = 1;
            spr2.sprite = BlockSpr01;
            spr2.transform.localScale = new Vector3(scrStandbyGrid.Cell_WidthSize, scrStandbyGrid.Cell_HeightSize, 1);

            BlockInfo blInfo2 = objBlw2.GetComponent<BlockInfo>();
            blInfo2.nBlockCellX = 0;
            blInfo2.nBlockCellY = 0;

            objBlockGroup01.AddComponent<PuzzleBluckInfo>();
            // The same starting spot as the first Spine group, (1, 0.5, 1), so each branch begins
            // its row at x 1.
            objBlockGroup01.transform.position = new Vector3(1.0f, 0.5f, 1.0f);
            PuzzleBluckInfo ps01 = objBlockGroup01.GetComponent<PuzzleBluckInfo>();

            ps01.vecFirstPos = objBlockGroup01.transform.position;

            // The second sprite group fills (1,0), (0,1) and (0,0) and leaves (1,1) empty; all
            // three cells use BlockSpr02.
            GameObject objBlockGroup02 = new GameObject();

            GameObject objBlw04 = Instantiate(prefab, scrStandbyGrid.GridCell[0, 1].transform.position, Quaternion.identity);
            SpriteRenderer spr04 = objBlw04.GetComponent<SpriteRenderer>();

            objBlockGroup02.transform.parent = transform;
            objBlw04.transform.parent = objBlockGroup02.transform;

            spr04.sortingOrder = 1;
            spr04.sprite = BlockSpr02;
            spr04.transform.localScale = new Vector3(scrStandbyGrid.Cell_WidthSize, scrStandbyGrid.Cell_HeightSize, 1);

            BlockInfo blInfo04 = objBlw04.GetComponent<BlockInfo>();
            blInfo04.nBlockCellX = 1;
            blInfo04.nBlockCellY = 0;


            GameObject objBlw05 = Instantiate(prefab, scrStandbyGrid.GridCell[1, 0].transform.position, Quaternion.identity);
            SpriteRenderer spr05 = objBlw05.GetComponent<SpriteRenderer>();

            objBlockGroup02.transform.parent = transform;
            objBlw05.transform.parent = objBlockGroup02.transform;

            spr05.sortingOrder = 1;
            spr05.sprite = BlockSpr02;
            spr05.transform.localScale = new Vector3(scrStandbyGrid.Cell_WidthSize, scrStandbyGrid.Cell_HeightSize, 1);

            BlockInfo blInfo05 = objBlw05.GetComponent<BlockInfo>();
            blInfo05.nBlockCellX = 0;
            blInfo05.nBlockCellY = 1;


            GameObject objBlw06 = Instantiate(prefab, scrStandbyGrid.GridCell[0, 0].transform.position, Quaternion.identity);
            SpriteRenderer spr06 = objBlw06.GetComponent<SpriteRenderer>();

            objBlockGroup02.transform.parent = transform;
            objBlw06.transform.parent = objBlockGroup02.transform;

            spr06.sortingOrder = 1;
            spr06.sprite = BlockSpr02;
            spr06.transform.localScale = new Vector3(scrStandbyGrid.Cell_WidthSize, scrStandbyGrid.Cell_HeightSize, 1);

            BlockInfo blInfo06 = objBlw06.GetComponent<BlockInfo>();
            blInfo06.nBlockCellX = 0;
            blInfo06.nBlockCellY = 0;

            objBlockGroup02.AddComponent<PuzzleBluckInfo>();
            // x 2.0 places this group one unit to the right of the first, matching the Spine
            // branch's spacing.
            objBlockGroup02.transform.position = new Vector3(2.0f, 0.5f, 1.0f);
            PuzzleBluckInfo ps02 = objBlockGroup02.GetComponent<PuzzleBluckInfo>();

            ps02.vecFirstPos = objBlockGroup02.transform.position;

            // The third sprite group fills (0,1), (1,1) and (1,0) and leaves (0,0) empty; its
            // cells use BlockSpr03.
            GameObject objBlockGroup03 = new GameObject();

            GameObject objBlw07 = Instantiate(prefab, scrStandbyGrid.GridCell[1, 0].transform.position, Quaternion.identity);
            SpriteRenderer spr07 = objBlw07.GetComponent<SpriteRenderer>();

            objBlockGroup03.transform.parent = transform;
            objBlw07.transform.parent = objBlockGroup03.transform;

            spr07.sortingOrder = 1;
            spr07.sprite = BlockSpr03;
            spr07.transform.localScale = new Vector3(scrStandbyGrid.Cell_WidthSize, scrStandbyGrid.Cell_HeightSize, 1);

            BlockInfo blInfo07 = objBlw07.GetComponent<BlockInfo>();
            blInfo07.nBlockCellX = 0;
            blInfo07.nBlockCellY = 1;


            GameObject objBlw08 = Instantiate(prefab, scrStandbyGrid.GridCell[1, 1].transform.position, Quaternion.identity);
            SpriteRenderer spr08 = objBlw08.GetComponent<SpriteRenderer>();

            objBlockGroup03.transform.parent = transform;
            objBlw08.transform.parent = objBlockGroup03.transform;

            spr08.sortingOrder = 1;
            spr08.sprite = BlockSpr03;
            spr08.transform.localScale = new Vector3(scrStandbyGrid.Cell_WidthSize, scrStandbyGrid.Cell_HeightSize, 1);

            BlockInfo blInfo08 = objBlw08.GetComponent<BlockInfo>();
            blInfo08.nBlockCellX = 1;
            blInfo08.nBlockCellY = 1;


            GameObject objBlw09 = Instantiate(prefab, scrStandbyGrid.GridCell[0, 1].transform.position, Quaternion.identity);
            SpriteRenderer spr09 = objBlw09.GetComponent<SpriteRenderer>();

            objBlockGroup03.transform.parent = transform;
            objBlw09.transform.parent = objBlockGroup03.transform;

            spr09.sortingOrder = 1;
            spr09.sprite = BlockSpr03;
            spr09.transform.localScale = new Vector3(scrStandbyGrid.Cell_WidthSize, scrStandbyGrid.Cell_HeightSize, 1);

            BlockInfo blInfo09 = objBlw09.GetComponent<BlockInfo>();
            blInfo09.nBlockCellX = 1;
            blInfo09.nBlockCellY = 0;

            objBlockGroup03.AddComponent<PuzzleBluckInfo>();
            // x 3.0 continues the one-unit spacing, so a cell from grid position p lands at p +
            // (3, 0.5, 1).
            objBlockGroup03.transform.position = new Vector3(3.0f, 0.5f, 1.0f);
            PuzzleBluckInfo ps03 = objBlockGroup03.GetComponent<PuzzleBluckInfo>();

            ps03.vecFirstPos = objBlockGroup03.transform.position;

            // The fourth sprite group fills (0,1), (1,1) and (0,0) and leaves (1,0) empty; its
            // cells use BlockSpr04.
            GameObject objBlockGroup04 = new GameObject();

            GameObject objBlw10 = Instantiate(prefab, scrStandbyGrid.GridCell[1, 0].transform.position, Quaternion.identity);
            SpriteRenderer spr10 = objBlw10.GetComponent<SpriteRenderer>();

            objBlockGroup04.transform.parent = transform;
            objBlw10.transform.parent = objBlockGroup04.transform;

            spr10.sortingOrder = 1;
            spr10.sprite = BlockSpr04;
            spr10.transform.localScale = new Vector3(scrStandbyGrid.Cell_WidthSize, scrStandbyGrid.Cell_HeightSize, 1);

            BlockInfo blInfo10 = objBlw10.GetComponent<BlockInfo>();
            blInfo10.nBlockCellX = 0;
            blInfo10.nBlockCellY = 1;


            GameObject objBlw11 = Instantiate(prefab, scrStandbyGrid.GridCell[1, 1].transform.position, Quaternion.identity);
            SpriteRenderer spr11 = objBlw11.GetComponent<SpriteRenderer>();

            objBlockGroup04.transform.parent = transform;
            objBlw11.transform.parent = objBlockGroup04.transform;

            spr11.sortingOrder = 1;
            spr11.sprite = BlockSpr04;
            spr11.transform.localScale = new Vector3(scrStandbyGrid.Cell_WidthSize, scrStandbyGrid.Cell_HeightSize, 1);

            BlockInfo blInfo11 = objBlw11.GetComponent<BlockInfo>();
            blInfo11.nBlockCellX = 1;
            blInfo11.nBlockCellY = 1;


            GameObject objBlw12 = Instantiate(prefab, scrStandbyGrid.GridCell[0, 0].transform.position, Quaternion.identity);
            SpriteRenderer spr12 = objBlw12.GetComponent<SpriteRenderer>();

            objBlockGroup04.transform.parent = transform;
            objBlw12.transform.parent = objBlockGroup04.transform;

            spr12.sortingOrder = 1;
            spr12.sprite = BlockSpr04;
            spr12.transform.localScale = new Vector3(scrStandbyGrid.Cell_WidthSize, scrStandbyGrid.Cell_HeightSize, 1);

            BlockInfo blInfo12 = objBlw12.GetComponent<BlockInfo>();
            blInfo12.nBlockCellX = 0;
            blInfo12.nBlockCellY = 0;

            objBlockGroup04.AddComponent<PuzzleBluckInfo>();
            // x 4.0 is the last slot in the row, one unit past the third group.
            objBlockGroup04.transform.position = new Vector3(4.0f, 0.5f, 1.0f);
            PuzzleBluckInfo ps04 = objBlockGroup04.GetComponent<PuzzleBluckInfo>();

            // Stores (4, 0.5, 1) as this group's starting position, read after the move as in
            // every other group.
            ps04.vecFirstPos = objBlockGroup04.transform.position;
        }
    }
}

/*
 * Drives a mouse-based grid block editor in a Unity scene. On a press it finds the 2D collider
 * under the cursor and, depending on the flags, does one of three things: it resizes the clicked
 * piece's blocks to the deploy grid's cell size, toggles a cell's active state, or places a Spine
 * block prefab on the cell with an animation chosen by nSelectBlockNum. In mode 0, while the
 * button is held in deploy mode, the clicked object's parent follows the mouse and the deploy-grid
 * cells under its blocks are highlighted. On release the piece snaps to the grid when
 * PuzzelBlock_DeployCheck passes. touchObj is the shared state: it is set at press, read while
 * dragging and on release, and cleared on release, while mode 1 handles presses only.
 */
using UnityEngine;
using Spine.Unity;

public class EditTouch : MonoBehaviour {

    /// <summary>
    /// Object hit at the last press; it stays set until the button is released, and its parent is
    /// treated as the piece made of BlockInfo children.
    /// </summary>
    GameObject touchObj;
    public GameObject prefabSpine;

    CustomGrid scrMainBackGrid;
    CustomGrid scrDeployBackGrid;
    /// <summary>
    /// Index 0 to 11 that picks the placed block's animation, block_01 to block_12; it is also
    /// stored as the group number on both the cell and the new block.
    /// </summary>
    public	int	nSelectBlockNum;
	/// <summary>
	/// Checked before bIsCellActiveChangeMode, so when both are true the press is handled as a
	/// deploy press and the cell toggle never runs.
	/// </summary>
	public	bool	bIsDeployMode;
	public	bool	bIsCellActiveChangeMode;

    public GameObject ObjMainBackGrid;
    public GameObject DeployGridObj;

    /// <summary>
    /// 0 enables press, drag and release handling; 1 handles presses only and just clears touchObj
    /// on release; any other value ignores input.
    /// </summary>
    public int nEditMode;

    /// <summary>
    /// spTT marks a deploy cell covered by a dragged block (alpha 0.5), and spTT2 marks an
    /// uncovered one (alpha 0.2).
    /// </summary>
    public Sprite spTT;
    public Sprite spTT2;

    // Use this for initialization
    void Start () {
        // Both objects must be assigned and carry a CustomGrid before Start, because every later
        // grid read goes through these cached references or GetComponent on DeployGridObj.
        scrMainBackGrid = ObjMainBackGrid.GetComponent<CustomGrid>();
        scrDeployBackGrid = DeployGridObj.GetComponent<CustomGrid>();
    }
	
	// Update is called once per frame
	void Update () {
        ////--------------------------------------------------------------------
        if(nEditMode == 0) 
        { 
            if (Input.GetMouseButtonDown(0))
            {
                Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // A zero-direction ray works as a point test: it hits a collider that contains the
                // cursor's world position.
                Ray2D tRay2D = new Ray2D(pos, Vector2.zero);
                RaycastHit2D tRayHit2D = Physics2D.Raycast(tRay2D.origin, tRay2D.direction);

                if (tRayHit2D.collider != null)
                {
                    touchObj = tRayHit2D.transform.gameObject;


                    if(bIsDeployMode)
                    {

                        // 100 is the starting minimum, so the piece's smallest cell X and Y are
                        // found only when its cell indices are below 100.
                        int nResultX = 100;
						int nResultY = 100;
						foreach (Transform child in touchObj.transform.parent.transform)
						{						
							BlockInfo cBlockInfo = child.GetComponent<BlockInfo>();
							if(nResultX > cBlockInfo.nBlockCellX)
								nResultX = cBlockInfo.nBlockCellX;

							if(nResultY > cBlockInfo.nBlockCellY)
								nResultY = cBlockInfo.nBlockCellY;
					

						}
						foreach (Transform child in touchObj.transform.parent.transform)
						{						
							BlockInfo cBlockInfo = child.GetComponent<BlockInfo>();

							 Vector3 CellPos = child.transform.position;
							 float wSize = scrDeployBackGrid.Cell_WidthSize;
							 float Hsize = scrDeployBackGrid.Cell_HeightSize;
 
			 				// Worked example: with localScale.x 1.5 and a cell width of 1.0, wPuzz
			 				// is 0.5, so a block at cell X 3 in a piece whose minimum is 1 moves
			 				// left by 0.5 × 2 = 1.0. The blocks pack toward the minimum cell as
			 				// they shrink.
			 				float wPuzz = child.transform.localScale.x - scrDeployBackGrid.Cell_WidthSize;
			 				float HPuzz = child.transform.localScale.y - scrDeployBackGrid.Cell_HeightSize;

							if(cBlockInfo.nBlockCellX > nResultX)
							{
								CellPos.x = child.transform.position.x -(wPuzz*(cBlockInfo.nBlockCellX-nResultX));
							}  

							if(cBlockInfo.nBlockCellY > nResultY)
							{
								CellPos.y = child.transform.position.y - (HPuzz*(cBlockInfo.nBlockCellY-nResultY));
							}  

					         child.transform.position = CellPos; 
						 	 // Once the scale equals the cell size, wPuzz and HPuzz are 0, so a
						 	 // later press on the same piece moves nothing unless the grid's cell
						 	 // size changes.
						 	 child.transform.localScale = new Vector3 (wSize	, Hsize, 1);
				  
						}
                    }
                    else if(bIsCellActiveChangeMode)
					{
					   BlockInfo cInfo = touchObj.GetComponent<BlockInfo>();
					   // Toggles the cell: inactive becomes fully opaque, and active becomes fully
					   // transparent.
					   if(cInfo.bIsActive == false)
					   {
							SpriteRenderer cRender = touchObj.GetComponent<SpriteRenderer> ();
							Color c = cRender.color;
							c.a = 1.0f;
							cRender.color = c;
							cInfo.bIsActive = true;
					   }
					   else
					   {
							SpriteRenderer cRender = touchObj.GetComponent<SpriteRenderer> ();
							Color c = cRender.color;
							c.a = 0.0f;
							cRender.color = c;
							cInfo.bIsActive = false;

							// Deactivating also destroys every child of the cell, including any
							// placed EditBlock.
							foreach (Transform child in touchObj.transform)
							{
								Destroy(child.gameObject);
							}
					   }

					}
					else
					{
                    // Clicking a placed block rather than a cell leaves Update at once, so this
                    // frame skips the release and drag checks below.
                    if (touchObj.tag == "EditBlock") { return; }

                    // Only one placed block per cell: old EditBlock children are destroyed before
                    // the new one is created. Destroy takes effect at the end of the frame.
                    foreach (Transform child in touchObj.transform)
                    {
                        if (child.tag == "EditBlock") { Destroy(child.gameObject); }
                    }

					GameObject oo = GameObject.Instantiate(prefabSpine, touchObj.transform.position, Quaternion.identity);
					BlockInfo Myinfo =  touchObj.GetComponent<BlockInfo>();
					Myinfo.nBlockGroupNum = nSelectBlockNum;
					// The scale is set before parenting. Assigning the parent keeps world scale,
					// so the block keeps the main grid's cell size whatever the cell's own scale
					// is.
					oo.transform.localScale = 
						new Vector3 (scrMainBackGrid.Cell_WidthSize	, scrMainBackGrid.Cell_HeightSize, 1);  
					oo.transform.parent = touchObj.transform;
					oo.transform.tag = "EditBlock";

					BlockInfo newBlockInfo = oo.GetComponent<BlockInfo>();
					// The new block copies the cell's grid coordinates so it can be located by
					// cell later.
					newBlockInfo.nBlockCellX = Myinfo.nBlockCellX;
					newBlockInfo.nBlockCellY = Myinfo.nBlockCellY;
					newBlockInfo.nBlockGroupNum = nSelectBlockNum;

					SkeletonAnimation skeletonAnimation = oo.GetComponent<SkeletonAnimation>();
					skeletonAnimation.skeleton.SetSkin("face_01");
					newBlockInfo.spineSkinName = "face_01";

					// The index maps to the name plus one, zero-padded, so 4 gives block_05.
					// Values outside 0 to 11 keep the prefab's existing AnimationName.
					switch(nSelectBlockNum)
					{
					case 0:
						skeletonAnimation.AnimationName = "block_01";
						break;
					case 1:
						skeletonAnimation.AnimationName = "block_02";
						break;
					case 2:
						skeletonAnimation.AnimationName = "block_03";
						break;
					case 3:
						skeletonAnimation.AnimationName = "block_04";
						break;
					case 4:
						skeletonAnimation.AnimationName = "block_05";
						break;
					case 5:
						skeletonAnimation.AnimationName = "block_06";
						break;
					case 6:
						skeletonAnimation.AnimationName = "block_07";
						break;
					case 7:
						skeletonAnimation.AnimationName = "block_08";
						break;
					case 8:
						skeletonAnimation.AnimationName = "block_09";
						break;
					case 9:
						skeletonAnimation.AnimationName = "block_10";
						break;
					case 10:
						skeletonAnimation.AnimationName = "block_11";
						break;
					case 11:
						skeletonAnimation.AnimationName = "block_12";
						break;

					default:
						break;
					} 

					// Saves the name actually in use, including the prefab default when the index
					// was out of range.
					newBlockInfo.spineAniName = skeletonAnimation.AnimationName;

					}
                }


            }

            ////--------------------------------------------------------------------
            if (Input.GetMouseButtonUp(0))
            {

                if (touchObj)
                {
                    // Half sizes define each deploy cell as a box centred on its position; the
                    // same test is used in the drag code and in PuzzelBlock_DeployCheck.
                    float l_halfx = scrDeployBackGrid.Cell_WidthSize / 2;
                    float l_halfy = scrDeployBackGrid.Cell_HeightSize / 2;

					// Starting at the counts means any real cell index lowers them. The lowest X
					// and lowest Y found may come from different cells.
					int nX = scrDeployBackGrid.Cell_WidthCnt;
					int nY = scrDeployBackGrid.Cell_HeightCnt;

                    CustomGrid tDeployGrid = DeployGridObj.GetComponent<CustomGrid>();

					// Snapping happens only when every block of the piece sits on its own deploy
					// cell; otherwise the piece stays where it was dropped.
					if(PuzzelBlock_DeployCheck())
					{
						foreach (Transform child in DeployGridObj.transform)
	                    {
	                        Vector3 Backgrid_pos = child.position;
							bool IsGridFind = false;

							foreach (Transform child2 in touchObj.transform.parent.transform)
							{	
								Vector3 Puzzle_pos = child2.position;
								// The comparisons are strict, so a block exactly on a cell edge
								// belongs to neither neighbouring cell.
								if ((Puzzle_pos.x > Backgrid_pos.x - l_halfx) & (Puzzle_pos.y > Backgrid_pos.y - l_halfy) &
									(Puzzle_pos.x < Backgrid_pos.x + l_halfx) & (Puzzle_pos.y < Backgrid_pos.y + l_halfy))
								{
									IsGridFind = true;
									break;
								}
								SpriteRenderer sprite = child.GetComponent<SpriteRenderer>();
								sprite.sprite = spTT2; 



							}

							if(IsGridFind)
							{
								BlockInfo Cinfo = child.GetComponent<BlockInfo>();

								if (Cinfo.nBlockCellX < nX){nX = Cinfo.nBlockCellX;}
								if (Cinfo.nBlockCellY < nY){nY = Cinfo.nBlockCellY;}
							}
	                    }
						// GridCell is indexed row first, so [nY, nX] picks the covered cell with
						// the smallest indices, and the whole piece's parent is moved there.
						Vector3 Puzzlepos = tDeployGrid.GridCell[nY, nX].transform.position;
						touchObj.transform.parent.transform.position = Puzzlepos;
					}
                }

                // The piece is released whether or not it snapped, which ends the drag below.
                touchObj = null;
            } 
             ////--------------------------------------------------------------------

            if (touchObj)
            {
                // This also runs in the frame of the press, so the piece jumps to the cursor as
                // soon as it is grabbed.
                if(bIsDeployMode)
				{
					Vector2 v2 = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    Vector2 mousePos = Camera.main.ScreenToWorldPoint(v2);
					// z is fixed at -2 while dragging; x and y follow the mouse.
					Vector3 result = new Vector3(mousePos.x, mousePos.y, -2);
					touchObj.transform.parent.transform.position = result;
	
					CustomGrid info = DeployGridObj.GetComponent<CustomGrid>();
					
	                float l_halfx = info.Cell_WidthSize / 2;
	                float l_halfy = info.Cell_HeightSize / 2;
	
                    // Net result per cell: if any block is inside it, the loop breaks after
                    // writing spTT at 0.5; otherwise the last write leaves spTT2 at 0.2.
                    foreach (Transform child in DeployGridObj.transform)
                    {
                        Vector3 Backgrid_pos = child.position;

						foreach (Transform child2 in touchObj.transform.parent.transform)
						{	
							Vector3 Puzzle_pos = child2.position;
							if ((Puzzle_pos.x > Backgrid_pos.x - l_halfx) & (Puzzle_pos.y > Backgrid_pos.y - l_halfy) &
								(Puzzle_pos.x < Backgrid_pos.x + l_halfx) & (Puzzle_pos.y < Backgrid_pos.y + l_halfy))
							{

								SpriteRenderer sprite = child.GetComponent<SpriteRenderer>();
								sprite.sprite = spTT; 

								Color c = sprite.color;
								c.a = 0.5f;
								sprite.color = c;
								break;
							}
							else
							{
								SpriteRenderer sprite = child.GetComponent<SpriteRenderer>();
								sprite.sprite = spTT2;

								Color c = sprite.color;
								c.a = 0.2f;
								sprite.color = c;

							}

						}

                        
                    }
				}


            }
        }
        else if(nEditMode == 1)
        {
            // Same press handling as mode 0 without the cell toggle. The placed block is sized to
            // the deploy grid's cell instead of the main grid's.
            if (Input.GetMouseButtonDown(0))
            {
                Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Ray2D tRay2D = new Ray2D(pos, Vector2.zero);
                RaycastHit2D tRayHit2D = Physics2D.Raycast(tRay2D.origin, tRay2D.direction);

                if (tRayHit2D.collider != null)
                {
                    touchObj = tRayHit2D.transform.gameObject;

                    if (bIsDeployMode)
                    {
                        int nResultX = 100;
                        int nResultY = 100;
                        foreach (Transform child in touchObj.transform.parent.transform)
                        {
                            BlockInfo cBlockInfo = child.GetComponent<BlockInfo>();
                            if (nResultX > cBlockInfo.nBlockCellX)
                                nResultX = cBlockInfo.nBlockCellX;

                            if (nResultY > cBlockInfo.nBlockCellY)
                                nResultY = cBlockInfo.nBlockCellY;


                        }
                        // Same shrink-and-pack step as mode 0: each block moves toward the piece's
                        // minimum cell by (scale − cell size) times its cell distance.
                        foreach (Transform child in touchObj.transform.parent.transform)
                        {
                            BlockInfo cBlockInfo = child.GetComponent<BlockInfo>();

                            Vector3 CellPos = child.transform.position;
                            float wSize = scrDeployBackGrid.Cell_WidthSize;
                            float Hsize = scrDeployBackGrid.Cell_HeightSize;

                            float wPuzz = child.transform.localScale.x - scrDeployBackGrid.Cell_WidthSize;
                            float HPuzz = child.transform.localScale.y - scrDeployBackGrid.Cell_HeightSize;

                            if (cBlockInfo.nBlockCellX > nResultX)
                            {
                                CellPos.x = child.transform.position.x - (wPuzz * (cBlockInfo.nBlockCellX - nResultX));
                            }

                            if (cBlockInfo.nBlockCellY > nResultY)
                            {
                                CellPos.y = child.transform.position.y - (HPuzz * (cBlockInfo.nBlockCellY - nResultY));
                            }

                            child.transform.position = CellPos;
                            child.transform.localScale = new Vector3(wSize, Hsize, 1);

                        }
                    }
                    else
                    {
                        // Exits Update at once, as in mode 0.
                        if (touchObj.tag == "EditBlock") { return; }

                        foreach (Transform child in touchObj.transform)
                        {
                            if (child.tag == "EditBlock") { Destroy(child.gameObject); }
                        }

                        GameObject oo = GameObject.Instantiate(prefabSpine, touchObj.transform.position, Quaternion.identity);
                        BlockInfo Myinfo = touchObj.GetComponent<BlockInfo>();
                        Myinfo.nBlockGroupNum = nSelectBlockNum;
                        // Uses the deploy grid's cell size, where mode 0 uses the main grid's.
                        oo.transform.localScale =
                            new Vector3(scrDeployBackGrid.Cell_WidthSize, scrDeployBackGrid.Cell_HeightSize, 1);
                        oo.transform.parent = touchObj.transform;
                        oo.transform.tag = "EditBlock";

                        BlockInfo newBlockInfo = oo.GetComponent<BlockInfo>();
                        newBlockInfo.nBlockCellX = Myinfo.nBlockCellX;
                        newBlockInfo.nBlockCellY = Myinfo.nBlockCellY;
                        newBlockInfo.nBlockGroupNum = nSelectBlockNum;

                        SkeletonAnimation skeletonAnimation = oo.GetComponent<SkeletonAnimation>();
                        skeletonAnimation.skeleton.SetSkin("face_01");
                        newBlockInfo.spineSkinName = "face_01";

                        switch (nSelectBlockNum)
                        {
                            case 0:
                                skeletonAnimation.AnimationName = "block_01";
                                break;
                            case 1:
                                skeletonAnimation.AnimationName = "block_02";
                                break;
                            case 2:
                                skeletonAnimation.AnimationName = "block_03";
                                break;
                            case 3:
                                skeletonAnimation.AnimationName = "block_04";
                                break;
                            case 4:
                                skeletonAnimation.AnimationName = "block_05";
                                break;
                            case 5:
                                skeletonAnimation.AnimationName = "block_06";
                                break;
                            case 6:
                                skeletonAnimation.AnimationName = "block_07";
                                break;
                            case 7:
                                skeletonAnimation.AnimationName = "block_08";
                                break;
                            case 8:
                                skeletonAnimation.AnimationName = "block_09";
                                break;
                            case 9:
                                skeletonAnimation.AnimationName = "block_10";
                                break;
                            case 10:
                                skeletonAnimation.AnimationName = "block_11";
                                break;
                            case 11:
                                skeletonAnimation.AnimationName = "block_12";
                                break;

                            default:
                                break;
                        }

                        newBlockInfo.spineAniName = skeletonAnimation.AnimationName;
                    }

                }


            }

            // 손을 떼면 잡은 셀을 놓는다 (모드 0 과 같이)
            if (Input.GetMouseButtonUp(0))
                touchObj = null;
        }
    }

	/// <summary>
	/// Counts deploy cells that hold at least one of the piece's blocks and passes when that count
	/// equals the piece's block count. A cell counts once however many blocks it holds, so a
	/// 3-block piece covering 3 distinct cells passes (3 == 3), while two blocks in one cell give 2
	/// and fail.
	/// </summary>
	private	bool	PuzzelBlock_DeployCheck()
	{
		CustomGrid info = DeployGridObj.GetComponent<CustomGrid>();
		
	    float l_halfx = info.Cell_WidthSize / 2;
	    float l_halfy = info.Cell_HeightSize / 2;
	
		int	nSuccessCount = 0;
	    foreach (Transform child in DeployGridObj.transform)
	    {
	        Vector3 Backgrid_pos = child.position;
			// Reads touchObj, so it may only be called while a piece is held.
			foreach (Transform child2 in touchObj.transform.parent.transform)
			{	
				Vector3 Puzzle_pos = child2.position;
				if ((Puzzle_pos.x > Backgrid_pos.x - l_halfx) & (Puzzle_pos.y > Backgrid_pos.y - l_halfy) &
					(Puzzle_pos.x < Backgrid_pos.x + l_halfx) & (Puzzle_pos.y < Backgrid_pos.y + l_halfy))
				{
					nSuccessCount += 1;
					// The break stops a cell from being counted twice when several blocks lie in
					// it.
					break;
				}
			}

	        
	    }

		// A block outside every cell also lowers the count below childCount and fails the check.
		if(touchObj.transform.parent.childCount == nSuccessCount)
		{
			return	true;
		}
		else
		{
			return false;
		}

	}

}

/*
 * Drives a level editor's buttons. It groups pieces lying on two grids of cells, a main grid and a
 * standby grid, into one parent object per group number. It toggles edit modes held on the shared
 * EditTouch component, and it writes grid sizes, cell activity and grouped pieces into the current
 * chapter and stage entry of GameMng.Instance.dtMapInfo. The dictionary dt, rebuilt by
 * onClickBlockDeployBtn, is the hand-off to onClickDataSave, which saves whatever dt holds and
 * then calls DataInOutMng.Instance.DataSave. Stage keys are "ChapterKey" or "StageKey" plus the
 * current numbers; only onClickDataSave creates missing entries, and the other methods index them
 * directly.
 */
using UnityEngine;
using System.Collections.Generic;



public class EditUIMng : MonoBehaviour {

	public GameObject EditMainBackGridObj;
	public GameObject EditDeployGridObj;
	CustomGrid DeployGrid_CustomGrid;

	public GameObject EditTouchMngObj;
	EditTouch editTouch;

	/// <summary>
	/// Maps "Block" plus a group number to the parent object holding that group's pieces. It is
	/// cleared and refilled on each onClickBlockDeployBtn call, and onClickDataSave saves exactly
	/// its current entries, so a save before any deploy click writes no blocks.
	/// </summary>
	public Dictionary<string, GameObject> dt;

	// Use this for initialization
	void Awake ()
	{
		// Created in Awake rather than Start, so it exists before any Start method or button
		// handler can reach it.
		dt = new Dictionary<string, GameObject>(); 
		editTouch = EditTouchMngObj.GetComponent<EditTouch>();
		// Cell-active-change mode starts off; onClickMode1 flips it.
		editTouch.bIsCellActiveChangeMode = false;

	}

	void Start()
	{
		DeployGrid_CustomGrid = EditDeployGridObj.GetComponent<CustomGrid>();
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void onClickBlockNumBtn(int _nBlockNum)
	{
		// Only records the choice on the shared EditTouch; nothing else changes here.
		editTouch.nSelectBlockNum = _nBlockNum;
	}

	/// <summary>
	/// Toggles deploy mode and regroups every grouped piece by group number. Main-grid groups go
	/// under DeployBlockLayer and standby-grid groups under DeployMode2BlockLayer, and each parent
	/// ends at the lowest x and lowest y among its pieces. The stage's dtCompleteBlock is then
	/// rebuilt from DeployBlockLayer. Both layer objects must exist in the scene, because the
	/// GameObject.Find results are used without a null check.
	/// </summary>
	public void onClickBlockDeployBtn()
	{
		// 박스 있는거 다 끄기.
		foreach (Transform dpgr in EditDeployGridObj.transform)
		{
			// Removes the colliders onClickMode2 adds to standby cells, in step with nEditMode
			// being reset to 0 below.
			Destroy(dpgr.gameObject.GetComponent<BoxCollider2D>());
		}


		editTouch.nEditMode = 0;


		// Everything after this reads the new value: with deploy mode on, cell colliders are
		// disabled and piece colliders enabled; with it off, the reverse.
		editTouch.bIsDeployMode = !editTouch.bIsDeployMode;
		GameObject dbMng = GameObject.Find("DeployBlockLayer");

		GameObject dbMng2 = GameObject.Find("DeployMode2BlockLayer");

		// 게임에 배치될 데이터
		dt.Clear();
		// 앞서 묶인 그룹의 조각은 셀을 떠나 있으므로, 그 부모를 레이어에서 다시 담는다
		foreach (GameObject layer in new GameObject[] { dbMng, dbMng2 })
		{
			foreach (Transform iter in layer.transform)
			{
				// A later parent with the same group number overwrites an earlier one, so each key
				// maps to one parent.
				dt["Block" + iter.GetComponent<BlockInfo>().nBlockGroupNum] = iter.gameObject;
			}
		}

		foreach (Transform iter in EditMainBackGridObj.transform)
		{
			foreach (Transform iter2 in iter.transform)
			{
				BlockInfo iterbk = iter2.GetComponent<BlockInfo>();
				// Pieces with group -1 are skipped here and get no parent.
				if (iterbk.nBlockGroupNum != -1)
				{
					string bname = "Block" + iterbk.nBlockGroupNum;
					// 이미 id가 추가되어있는 경우
					if (dt.ContainsKey(bname))
					{
						float x = dt[bname].transform.position.x;
						float y = dt[bname].transform.position.y;
						// Keeps the smaller coordinate on each axis. For example, a parent at (2,
						// 3, 1) and a piece at (1, 5) give x = 1 and y = 3, so vecMove is (1, 0,
						// 0) and the children are pushed back by that amount.
						if(x > iter2.transform.position.x)
						{
							x = iter2.transform.position.x;
						}
						if(y > iter2.transform.position.y)
						{
							y = iter2.transform.position.y;
						}
						// Pieces already under the parent keep their place when it moves.
						Vector3 vecMove = dt[bname].transform.position - new Vector3 (x, y, 1.0f);
						dt[bname].transform.position = new Vector3 (x, y, 1.0f);
						foreach (Transform child in dt[bname].transform)
						{
							child.position += vecMove;
						}
					}
					// id가 추가되어있지 않은 경우
					else
					{
						// First piece of a group: a new parent copies that piece's cell, group and
						// spine data. The cell saved later for the group is therefore this first
						// piece's cell, not the minimum.
						GameObject dbBlock = new GameObject();
						dbBlock.AddComponent<BlockInfo>();
						dbBlock.transform.name = "DeployBlock";

						BlockInfo newDbBlock = dbBlock.GetComponent<BlockInfo>();
						newDbBlock.nBlockCellX = iterbk.nBlockCellX;
						newDbBlock.nBlockCellY = iterbk.nBlockCellY;
						newDbBlock.nBlockGroupNum = iterbk.nBlockGroupNum;
						newDbBlock.spineSkinName = iterbk.spineSkinName;
						newDbBlock.spineAniName = iterbk.spineAniName;

						dt.Add(bname, dbBlock);

						// Every new parent gets z = 1.
						dbBlock.transform.position = new Vector3(iter2.transform.position.x, iter2.transform.position.y, 1.0f);

						// Main-grid groups go under DeployBlockLayer; the standby-grid pass below
						// uses DeployMode2BlockLayer instead.
						dbBlock.transform.parent = dbMng.transform;
					}
				}
			}
		}

		// Runs after the grouping pass so that every group key is already in dt when pieces are
		// reparented.
		foreach (Transform backbk in EditMainBackGridObj.transform)
		{
			if(editTouch.bIsDeployMode == true)
			{
				BoxCollider2D bbk = backbk.GetComponent<BoxCollider2D>();
				bbk.enabled = false;
			}
			else
			{
				BoxCollider2D bbk = backbk.GetComponent<BoxCollider2D>();
				bbk.enabled = true;
			}

			foreach (Transform iter in backbk.transform)
			{
				// Only children tagged EditBlock are moved. The lookup dt[bname] needs their group
				// to have been registered above; a missing key throws KeyNotFoundException.
				if(iter.tag == "EditBlock")
				{
					BlockInfo iterbk = iter.GetComponent<BlockInfo>();
					string bname = "Block" + iterbk.nBlockGroupNum;

					// Setting parent keeps the piece's world position, so it stays where it was
					// drawn on the cell.
					iter.transform.parent = dt[bname].transform;

					if(editTouch.bIsDeployMode == true)
					{
						BoxCollider2D bc2d = iter.GetComponent<BoxCollider2D>();
						bc2d.enabled = true;
					}
					else
					{
						BoxCollider2D bc2d = iter.GetComponent<BoxCollider2D>();
						bc2d.enabled = false;
					}
				}
			}
		}


		// Same grouping for the standby grid. Because dt is shared, a group number already seen on
		// the main grid or in a layer makes standby pieces join that existing parent instead of
		// getting a new one under DeployMode2BlockLayer.
		foreach (Transform iter in EditDeployGridObj.transform)
		{
			foreach (Transform iter2 in iter.transform)
			{
				BlockInfo iterbk = iter2.GetComponent<BlockInfo>();
				if (iterbk.nBlockGroupNum != -1)
				{
					string bname = "Block" + iterbk.nBlockGroupNum;
					// 이미 id가 추가되어있는 경우
					if (dt.ContainsKey(bname))
 					{
						float x = dt[bname].transform.position.x;
						float y = dt[bname].transform.position.y;
						if(x > iter2.transform.position.x)
						{
							x = iter2.transform.position.x;
						}
						if(y > iter2.transform.position.y)
						{
							y = iter2.transform.position.y;
						}
						// Pieces already under the parent keep their place when it moves.
						Vector3 vecMove = dt[bname].transform.position - new Vector3 (x, y, 1.0f);
						dt[bname].transform.position = new Vector3 (x, y, 1.0f);
						foreach (Transform child in dt[bname].transform)
						{
							child.position += vecMove;
						}
					}
					// id가 추가되어있지 않은 경우
					else
					{
						GameObject dbBlock = new GameObject();
						dbBlock.AddComponent<BlockInfo>();
						dbBlock.transform.name = "DeployBlock";

						BlockInfo newDbBlock = dbBlock.GetComponent<BlockInfo>();
						newDbBlock.nBlockCellX = iterbk.nBlockCellX;
						newDbBlock.nBlockCellY = iterbk.nBlockCellY;
						newDbBlock.nBlockGroupNum = iterbk.nBlockGroupNum;
						newDbBlock.spineSkinName = iterbk.spineSkinName;
						newDbBlock.spineAniName = iterbk.spineAniName;

						dt.Add(bname, dbBlock);

						dbBlock.transform.position = new Vector3(iter2.transform.position.x, iter2.transform.position.y, 1.0f);

						dbBlock.transform.parent = dbMng2.transform;
					}
				}
			}
		}

		foreach (Transform backbk in EditDeployGridObj.transform)
		{
			if(editTouch.bIsDeployMode == true)
			{
				BoxCollider2D bbk = backbk.GetComponent<BoxCollider2D>();
				// Standby cells may lack a collider, since they only get one from onClickMode2;
				// that is why the check is here and not on main-grid cells.
				if(bbk != null)
				{
					bbk.enabled = false;
				}
			}
			else
			{
				BoxCollider2D bbk = backbk.GetComponent<BoxCollider2D>();
				if(bbk != null)
				{
					bbk.enabled = true;
				}
			}

			foreach (Transform iter in backbk.transform)
			{
				if(iter.tag == "EditBlock")
				{
					BlockInfo iterbk = iter.GetComponent<BlockInfo>();
					string bname = "Block" + iterbk.nBlockGroupNum;
					
					iter.transform.parent = dt[bname].transform;

					if(editTouch.bIsDeployMode == true)
					{
						BoxCollider2D bc2d = iter.GetComponent<BoxCollider2D>();
						bc2d.enabled = true;
					}
					else
					{
						BoxCollider2D bc2d = iter.GetComponent<BoxCollider2D>();
						bc2d.enabled = false;
					}
				}
			}
		}
		
		string curChapterKey = "ChapterKey" + GameMng.Instance.nCurChapterNum;
		string curStageKey = "StageKey" + GameMng.Instance.nCurStageNum;
		// Rebuilt from scratch each time, so groups no longer under DeployBlockLayer drop out of
		// the saved stage.
		GameMng.Instance.dtMapInfo[curChapterKey].dtStage[curStageKey].dtCompleteBlock.Clear();

		// Only main-grid groups are recorded here; groups under DeployMode2BlockLayer are not.
		foreach (Transform iter in dbMng.transform)
		{
			SaveCompleteBlockInfo newCbi = new SaveCompleteBlockInfo();
			
			BlockInfo firstInfo = iter.GetComponent<BlockInfo>();
			// Keys here are "ComGroupBlock" plus the group number, unlike dt's "Block" keys.
			string cbgName = "ComGroupBlock" + firstInfo.nBlockGroupNum;

			// Taken from the parent's BlockInfo, which holds the first piece's cell copied when
			// the parent was created.
			newCbi.nMainGridPoinX = firstInfo.nBlockCellX;
			newCbi.nMainGridPoinY = firstInfo.nBlockCellY;
			newCbi.nBlockGroupNum = firstInfo.nBlockGroupNum;
			newCbi.ltBlockPirece = new List<SaveBlockPiece>();

			// 이미 ltId가 추가되어있는 경우
			if(GameMng.Instance.dtMapInfo[curChapterKey].dtStage[curStageKey].dtCompleteBlock.ContainsKey(cbgName))
			{
				GameMng.Instance.dtMapInfo[curChapterKey].dtStage[curStageKey].dtCompleteBlock.Remove(cbgName);
			}
		
			GameMng.Instance.dtMapInfo[curChapterKey].dtStage[curStageKey].dtCompleteBlock.Add(cbgName, newCbi);

			// 이미 배치 되어있으면 해당 데이터
			GameMng.Instance.dtMapInfo[curChapterKey].dtStage[curStageKey].dtCompleteBlock[cbgName].ltBlockPirece.Clear();
			
			// Each child becomes one saved piece with its own cell and spine names.
			foreach (Transform iter2 in iter.transform)
			{
				BlockInfo iterbk = iter2.GetComponent<BlockInfo>();

				SaveBlockPiece newCbp = new SaveBlockPiece();
				newCbp.nPointX = iterbk.nBlockCellX;
				newCbp.nPointY = iterbk.nBlockCellY;
				newCbp.BlockGroupNum = iterbk.nBlockGroupNum;
				newCbp.skinName = iterbk.spineSkinName;
				newCbp.aniName = iterbk.spineAniName;

				GameMng.Instance.dtMapInfo[curChapterKey].dtStage[curStageKey].dtCompleteBlock[cbgName].ltBlockPirece.Add(newCbp);
			}
		}

	}

	public void onClickMode1()
	{
		editTouch.bIsCellActiveChangeMode = !editTouch.bIsCellActiveChangeMode;
	}


	/// <summary>
	/// Ensures the current chapter and stage entries exist, then copies both grids' cell sizes and
	/// counts into the stage. It records each main cell's active flag, rebuilds dtBlock from dt,
	/// and writes everything out. The grids are found again by the names EditMainBackGrid and
	/// EditStandbyGrid, and these locals hide the serialized fields of the same names.
	/// </summary>
	public void onClickDataSave()
	{
		string curChapterKey = "ChapterKey" + GameMng.Instance.nCurChapterNum;
		string curStageKey = "StageKey" + GameMng.Instance.nCurStageNum;

		if (!GameMng.Instance.dtMapInfo.ContainsKey(curChapterKey))
		{
			SaveChapterInfo newChapterKey = new SaveChapterInfo();
			newChapterKey.dtStage = new Dictionary<string, SaveStageInfo>();
			GameMng.Instance.dtMapInfo.Add(curChapterKey, newChapterKey);
		}
		if (!GameMng.Instance.dtMapInfo[curChapterKey].dtStage.ContainsKey(curStageKey))
		{
			SaveStageInfo newStageKey = new SaveStageInfo();
			newStageKey.dtBlock = new Dictionary<string, SaveBlock>();
			GameMng.Instance.dtMapInfo[curChapterKey].dtStage.Add(curStageKey, newStageKey);
		}
		
		GameObject EditMainBackGridObj = GameObject.Find("EditMainBackGrid");
		GameObject EditDeployGridObj = GameObject.Find("EditStandbyGrid");
		CustomGrid customGrid_MainBack = EditMainBackGridObj.GetComponent<CustomGrid>();
		CustomGrid customGrid_Deploy = EditDeployGridObj.GetComponent<CustomGrid>();

		GameMng.Instance.dtMapInfo[curChapterKey].dtStage[curStageKey].fMainGridCellSizeX = customGrid_MainBack.Cell_WidthSize;
		GameMng.Instance.dtMapInfo[curChapterKey].dtStage[curStageKey].fMainGridCellSizeY = customGrid_MainBack.Cell_HeightSize;
		GameMng.Instance.dtMapInfo[curChapterKey].dtStage[curStageKey].nMainGridCellCntX = customGrid_MainBack.Cell_WidthCnt;
		GameMng.Instance.dtMapInfo[curChapterKey].dtStage[curStageKey].nMainGridCellCntY = customGrid_MainBack.Cell_HeightCnt;

		GameMng.Instance.dtMapInfo[curChapterKey].dtStage[curStageKey].fDeployGridCellSizeX = customGrid_Deploy.Cell_WidthSize;
		GameMng.Instance.dtMapInfo[curChapterKey].dtStage[curStageKey].fDeployGridCellSizeY = customGrid_Deploy.Cell_HeightSize;
		GameMng.Instance.dtMapInfo[curChapterKey].dtStage[curStageKey].nDeployGridCellCntX = customGrid_Deploy.Cell_WidthCnt;
		GameMng.Instance.dtMapInfo[curChapterKey].dtStage[curStageKey].nDeployGridCellCntY = customGrid_Deploy.Cell_HeightCnt;

		GameMng.Instance.dtMapInfo[curChapterKey].dtStage[curStageKey].fMainGridAddPositionX = customGrid_MainBack.fMainGridAddPositionX;
		GameMng.Instance.dtMapInfo[curChapterKey].dtStage[curStageKey].fMainGridAddPositionY = customGrid_MainBack.fMainGridAddPositionY;

		// Indexed [row, column], that is [height count, width count].
		GameMng.Instance.dtMapInfo[curChapterKey].dtStage[curStageKey].arrMainGridCellActive = new bool[customGrid_MainBack.Cell_HeightCnt, customGrid_MainBack.Cell_WidthCnt];

		int dbRow = 0; // 행
		int dbCol = 0; // 열
		// Children are read in row-major order: once the column reaches the width count, it wraps
		// to 0 and the row advances. With width 3, children 0 to 2 fill row 0 and child 3 goes to
		// [1, 0]. More children than width × height would index past the array.
		foreach (Transform iter in EditMainBackGridObj.transform)
		{
			if (dbCol >= GameMng.Instance.dtMapInfo[curChapterKey].dtStage[curStageKey].nMainGridCellCntX)
			{
				dbRow++;
				dbCol = 0;
			}
			BlockInfo ebi = iter.GetComponent<BlockInfo>();
			GameMng.Instance.dtMapInfo[curChapterKey].dtStage[curStageKey].arrMainGridCellActive[dbRow, dbCol] = ebi.bIsActive;

			dbCol++;
		}


		GameMng.Instance.dtMapInfo[curChapterKey].dtStage[curStageKey].dtBlock.Clear();

		Dictionary<string, SaveBlock> refData = GameMng.Instance.dtMapInfo[curChapterKey].dtStage[curStageKey].dtBlock;

		// Each entry keeps the parent's world position and one SaveBlockPiece per child, under the
		// same "Block" key as in dt.
		foreach (string bkey in dt.Keys)
		{
			if (dt.ContainsKey(bkey))
			{
				GameObject block = dt[bkey];

				SaveBlock newSb = new SaveBlock(); 
				newSb.ltBlockPirece = new List<SaveBlockPiece>();
				newSb.wPositionX = block.transform.position.x;
				newSb.wPositionY = block.transform.position.y;

				foreach (Transform iter in block.transform)
				{
					int nMinX = 100;
					int nMinY = 100;
					foreach (Transform iter2 in block.transform)
					{
						BlockInfo tempBk = iter2.GetComponent<BlockInfo>();
						if (nMinX > tempBk.nBlockCellX)
						{
							nMinX = tempBk.nBlockCellX;
						}
						if (nMinY > tempBk.nBlockCellY)
						{
							nMinY = tempBk.nBlockCellY;
						}
					}
					BlockInfo bkInfo = iter.GetComponent<BlockInfo>();

					SaveBlockPiece sbp = new SaveBlockPiece();
					sbp.nPointX = bkInfo.nBlockCellX;
					sbp.nPointY = bkInfo.nBlockCellY;
					sbp.BlockGroupNum = bkInfo.nBlockGroupNum;
					sbp.skinName = bkInfo.spineSkinName;
					sbp.aniName = bkInfo.spineAniName;

					newSb.ltBlockPirece.Add(sbp);
				}

				if (refData.ContainsKey(bkey))
				{
					refData.Remove(bkey);
				}
				refData.Add(bkey, newSb);
			}
		}

		// Persists only after the in-memory stage entry has been fully rebuilt.
		DataInOutMng.Instance.DataSave();
	}

	public void SetupGrid()
	{
		// Forces both grids to square cells and stores their sizes, counts and the main grid's
		// offset in the current stage entry. It then clears and regenerates the main grid and
		// builds the standby grid. The stage entry must already exist, since it is indexed without
		// checks.
		string curChapterKey = "ChapterKey" + GameMng.Instance.nCurChapterNum;
		string curStageKey = "StageKey" + GameMng.Instance.nCurStageNum;

		CustomGrid customGrid_MainBack = EditMainBackGridObj.GetComponent<CustomGrid>();
		CustomGrid customGrid_Deploy = EditDeployGridObj.GetComponent<CustomGrid>();

		// Done before the values are stored, so the saved Y size equals the X size.
		customGrid_MainBack.Cell_HeightSize = customGrid_MainBack.Cell_WidthSize;

		GameMng.Instance.dtMapInfo[curChapterKey].dtStage[curStageKey].fMainGridCellSizeX = customGrid_MainBack.Cell_WidthSize;
		GameMng.Instance.dtMapInfo[curChapterKey].dtStage[curStageKey].fMainGridCellSizeY = customGrid_MainBack.Cell_HeightSize;
		GameMng.Instance.dtMapInfo[curChapterKey].dtStage[curStageKey].nMainGridCellCntX = customGrid_MainBack.Cell_WidthCnt;
		GameMng.Instance.dtMapInfo[curChapterKey].dtStage[curStageKey].nMainGridCellCntY = customGrid_MainBack.Cell_HeightCnt;
		GameMng.Instance.dtMapInfo[curChapterKey].dtStage[curStageKey].fMainGridAddPositionX = customGrid_MainBack.fMainGridAddPositionX;
		GameMng.Instance.dtMapInfo[curChapterKey].dtStage[curStageKey].fMainGridAddPositionY = customGrid_MainBack.fMainGridAddPositionY;

		customGrid_Deploy.Cell_HeightSize = customGrid_Deploy.Cell_WidthSize;
		
		GameMng.Instance.dtMapInfo[curChapterKey].dtStage[curStageKey].fDeployGridCellSizeX = customGrid_Deploy.Cell_WidthSize;
		GameMng.Instance.dtMapInfo[curChapterKey].dtStage[curStageKey].fDeployGridCellSizeY = customGrid_Deploy.Cell_HeightSize;
		GameMng.Instance.dtMapInfo[curChapterKey].dtStage[curStageKey].nDeployGridCellCntX = customGrid_Deploy.Cell_WidthCnt;
		GameMng.Instance.dtMapInfo[curChapterKey].dtStage[curStageKey].nDeployGridCellCntY = customGrid_Deploy.Cell_HeightCnt;

		// The main grid is cleared before being rebuilt; the standby grid is built here without a
		// clear.
		customGrid_MainBack.deleteGrid(false, true);
		// Main BackBlock Grid Generate
		customGrid_MainBack.CreateDataGrid(false, true, false, true);

		// Deploy Block Cell Setup
		customGrid_Deploy.CreateDataGrid(false, false, false, false);


	}


	// Test
	public void InitMainGrid()
	{
		// Destroys every piece on the main grid's cells and leaves the cells themselves. Destroy
		// completes at the end of the frame, so the pieces are still present to code running later
		// in that frame.
		GameObject EditMainBackGridGo = GameObject.Find("EditMainBackGrid");
		GameObject EditDeployGridGo = GameObject.Find("EditStandbyGrid");

		foreach (Transform iter in EditMainBackGridGo.transform)
		{
			foreach (Transform iter2 in iter.transform)
			{
				Destroy(iter2.gameObject);
			}
		}
	}

	/// <summary>
	/// Resets every main-grid cell to active and fully opaque, then rewrites arrMainGridCellActive
	/// with the same row-major walk as onClickDataSave. The array must already exist with room for
	/// every cell, for example from a prior save or from loaded data.
	/// </summary>
	public void InitMainBackGridActive()
	{
		GameObject MainBackGrid = GameObject.Find("EditMainBackGrid");

		string curChapterKey = "ChapterKey" + GameMng.Instance.nCurChapterNum;
		string curStageKey = "StageKey" + GameMng.Instance.nCurStageNum;

		// main backGrid  active true, sprite alpha = 1;
		foreach (Transform iter in MainBackGrid.transform)
		{
			BlockInfo iterbk = iter.GetComponent<BlockInfo>();
			SpriteRenderer iterSr = iter.GetComponent<SpriteRenderer>();

			Color gridColor = iterSr.color;
			gridColor.a = 1.0f;
			iterSr.color = gridColor;

			iterbk.bIsActive = true;
		}

		int dbRow = 0; // 행
		int dbCol = 0; // 열
		foreach (Transform iter in MainBackGrid.transform)
		{
			if (dbCol >= GameMng.Instance.dtMapInfo[curChapterKey].dtStage[curStageKey].nMainGridCellCntX)
			{
				dbRow++;
				dbCol = 0;
			}
			BlockInfo ebi = iter.GetComponent<BlockInfo>();
			GameMng.Instance.dtMapInfo[curChapterKey].dtStage[curStageKey].arrMainGridCellActive[dbRow, dbCol] = ebi.bIsActive;

			dbCol++;
		}

	}


	/// <summary>
	/// Toggles nEditMode between 0 and 1. It adds a BoxCollider2D to each standby cell on entering
	/// 1 and destroys it on leaving; any other mode value is left unchanged.
	/// </summary>
	public void onClickMode2()
	{
		if( editTouch.nEditMode == 0)
		{
			editTouch.nEditMode = 1;

			foreach (Transform GridI in EditDeployGridObj.transform)
			{
				GridI.gameObject.AddComponent<BoxCollider2D>();
			}
		}
		else if(editTouch.nEditMode == 1)
		{
			editTouch.nEditMode = 0;

			foreach (Transform GridI in EditDeployGridObj.transform)
			{
				Destroy(GridI.gameObject.GetComponent<BoxCollider2D>());
			}
		}	
	}



	/// <summary>
	/// Destroys pieces that are still children of a standby cell. Pieces already moved under a
	/// group parent by onClickBlockDeployBtn are not cell children, so they stay.
	/// </summary>
	public void onClickMode2BlockDelete()
	{
		foreach (Transform GridI in EditDeployGridObj.transform)
		{
			foreach (Transform GridJ in GridI.transform)
			{
				Destroy(GridJ.gameObject);
			}
		}	
	}
}

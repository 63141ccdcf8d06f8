/*
 * Saves and loads puzzle map data as JSON text through LitJson. The in-memory model is
 * GameMng.Instance.dtMapInfo, a dictionary of chapters, each holding stages with grid sizes, a
 * cell-active grid, movable blocks and completed block groups. DataSave and TargetChapterDataSave
 * write all chapters or one chapter to text files under Assets/Resources/Texts. DataLoad2 and
 * TargetChapterLoad parse those files back into new dictionary entries, guarding optional keys
 * with JsonDataContainsKey and leaving the cell-active grid to LoadMainGridCellActive. DataLoad
 * builds scene objects straight from the whole-map file, and the last helpers write and read
 * one-line strings in a per-platform folder.
 */
using UnityEngine;
using System.Collections;
using LitJson; // for dictionary save to json file
using System.Collections.Generic; // array generic
using System.IO;
using Spine.Unity;


public class DataInOutMng {
	private static DataInOutMng _instance = null;
	/// <summary>
	/// Created on first access; every later access returns the same object, so the fields below are
	/// shared by all callers.
	/// </summary>
	public static DataInOutMng Instance {
		get {
			if(_instance == null) {
				_instance = new DataInOutMng();
				if(_instance == null) {
					Debug.LogError (" Not DataInOutMng Instance");
				}
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// DataLoad reassigns this from scene lookups, so after a load it refers to the object named
	/// "StandbyGrid".
	/// </summary>
	public GameObject ObjStandByGrid;
	private CustomGrid scrStandbyGrid;
	
	public GameObject BlockMng;
	private GameBlockMng gameBlockMng;
	
	public GameObject prefabSpine1;
	
	
	
	void Start()
	{
		scrStandbyGrid = ObjStandByGrid.GetComponent<CustomGrid>();
		gameBlockMng = ObjStandByGrid.GetComponent<GameBlockMng>();
	}

	public void DataSave() {
		// ToJson yields the JSON text of the whole chapter dictionary; converting it to JsonData
		// and calling ToString gives back that same text.
		JsonData jsonData = JsonMapper.ToJson (GameMng.Instance.dtMapInfo);
		
		// The file is overwritten on each call. DataLoad reads this same file by path, and
		// DataLoad2 loads it as the resource "Texts/ABC".
		File.WriteAllText(Application.dataPath + "/Resources/Texts/ABC.txt", jsonData.ToString() );
	}
	/// <summary>
	/// target Chapter Data Save
	/// </summary>
	/// <param name="_nTargetChapter">_n target chapter.</param>
	public void TargetChapterDataSave(int _nTargetChapter) {
		
		// The data written is the target chapter's, into that chapter's own file.
		string chapterKey = "ChapterKey" + _nTargetChapter;
		
		// For chapter 3 this writes "ABC3.txt" from the "ChapterKey3" entry; the dictionary
		// indexer below throws KeyNotFoundException if that chapter is not in dtMapInfo.
		string fileName = "ABC" + _nTargetChapter + ".txt";
		
		string filePath = Application.dataPath + "/Resources/Texts/" + fileName ;
		
		// Only the entry for that chapter is serialized, so the file holds a single chapter
		// object rather than the whole map.
		JsonData jsonData = JsonMapper.ToJson(GameMng.Instance.dtMapInfo[chapterKey]);
		
		// The file's root is the chapter object itself, which is why TargetChapterLoad reads
		// "dtStage" from the root instead of under a chapter key.
		File.WriteAllText(filePath, jsonData.ToString() );
		}
	
	/// <summary>
	/// Rebuilds scene objects from the whole-map file instead of filling dtMapInfo. Each saved
	/// block becomes a new GameObject carrying PuzzleBluckInfo, and each of its pieces becomes an
	/// instance of the block manager's Spine prefab placed on a standby grid cell. The scene needs
	/// objects named "BlockMng" and "StandbyGrid": Find returns null otherwise, and the
	/// GetComponent calls then throw.
	/// </summary>
	public void DataLoad() {
		string jsonText;
		JsonData jsonData;
		jsonText = File.ReadAllText(Application.dataPath + "/Resources/Texts/ABC.txt"); // text file 읽기
		jsonData = JsonMapper.ToObject(jsonText); // 텍스트 file을 json 파일 
		// ObjStandByGrid holds the BlockMng object only long enough to fetch GameBlockMng, then is
		// replaced by the standby grid object.
		ObjStandByGrid = GameObject.Find("BlockMng") ;
		gameBlockMng = ObjStandByGrid.GetComponent<GameBlockMng>();
		ObjStandByGrid = GameObject.Find("StandbyGrid") ;
		scrStandbyGrid = ObjStandByGrid.GetComponent<CustomGrid>();

		// Chapters and stages are indexed by position, so they are visited in file order and not
		// by the numbers in their keys.
		for(int nChapter = 0; nChapter < jsonData.Count; nChapter++)
		{
			for(int nStage = 0; nStage < jsonData[nChapter].Count; nStage++)
			{
				for(int yy = 0; yy < jsonData[nChapter]["dtStage"].Count; yy++) 
				{
					string stageKey = "StageKey" + (yy+1);
					
					int stgCnt = jsonData[nChapter]["dtStage"][stageKey].Count;
					// Of the stage's fields only its block list, dtBlock, holds blocks.
					for(int nBlock = 0; nBlock < 1; nBlock++)
					{
						for(int nBlockPointCnt = 0; nBlockPointCnt < jsonData[nChapter]["dtStage"][yy]["dtBlock"].Count; nBlockPointCnt++)
						{
							
							GameObject blockGo = new GameObject();
							double dwPositionX = (double)jsonData[nChapter]["dtStage"][yy]["dtBlock"][nBlockPointCnt]["wPositionX"];
							double dwPositionY = (double)jsonData[nChapter]["dtStage"][yy]["dtBlock"][nBlockPointCnt]["wPositionY"];
							blockGo.AddComponent<PuzzleBluckInfo>();
							PuzzleBluckInfo blockinfo = blockGo.GetComponent<PuzzleBluckInfo>();
							// Every block gets z = 1.
							Vector3 vecBlockPos= new Vector3((float)dwPositionX, (float)dwPositionY, 1);
							for(int m = 0 ; m < jsonData[nChapter]["dtStage"][yy]["dtBlock"][nBlockPointCnt]["ltBlockPirece"].Count;m++)
							{								// json file에 있는 데이타 읽기
								int xx = (int)jsonData[nChapter]["dtStage"][yy]["dtBlock"][nBlockPointCnt]["ltBlockPirece"][m]["nPointX"];
								int yyy = (int)jsonData[nChapter]["dtStage"][yy]["dtBlock"][nBlockPointCnt]["ltBlockPirece"][m]["nPointY"];
								int nBlockGroupNum = (int)jsonData[nChapter]["dtStage"][yy]["dtBlock"][nBlockPointCnt]["ltBlockPirece"][m]["BlockGroupNum"];
								string strSkinName = jsonData[nChapter]["dtStage"][yy]["dtBlock"][nBlockPointCnt]["ltBlockPirece"][m]["skinName"].ToString();
								string strAniName = jsonData[nChapter]["dtStage"][yy]["dtBlock"][nBlockPointCnt]["ltBlockPirece"][m]["aniName"].ToString();
								// GridCell is indexed row first, [y, x], so nPointY selects the
								// row and nPointX the column.
								GameObject blockPiece = 
									Object.Instantiate(gameBlockMng.prefabSpine, 
								                               scrStandbyGrid.GridCell[yyy, xx].transform.position, 
								                               Quaternion.identity) ;
								blockPiece.transform.parent = blockGo.transform;
								// Each piece is scaled to the standby grid's cell width and
								// height.
								blockPiece.transform.localScale = new Vector3(scrStandbyGrid.Cell_WidthSize, scrStandbyGrid.Cell_HeightSize, 1);
								BlockInfo block = blockPiece.GetComponent<BlockInfo>();
								block.nBlockCellX = xx;
								block.nBlockCellY = yyy;
								SkeletonAnimation spMainAni = blockPiece.GetComponent<SkeletonAnimation>() ;
								// Skin and animation are applied to each piece by name, exactly as
								// stored in the file.
								spMainAni.skeleton.SetSkin(strSkinName);
								spMainAni.AnimationName = strAniName;
								
								
							}
							
							// The parent moves only after all pieces are attached. Parenting keeps
							// each piece's world position, so this move shifts every piece by the
							// saved block position. For example, a cell at (2, 1) with a saved
							// position of (0.5, -1) ends at (2.5, 0) in x and y.
							blockGo.transform.position = vecBlockPos;
							// vecFirstPos stores this starting position on the block's
							// PuzzleBluckInfo.
							blockinfo.vecFirstPos = blockGo.transform.position;

						}
						
						
					}
				}
			}
		}
	}
	
	/// <summary>
	/// 텍스트 파일출력 데이터 읽기
	/// </summary>
	public void DataLoad2() {

		// Fills dtMapInfo from the resource "Texts/ABC", which is the file DataSave writes.
		// Resources.Load takes the path without its extension and returns null when the asset is
		// absent; that case is handled just below.
		Dictionary<string, SaveChapterInfo> dtMapInfo = GameMng.Instance.dtMapInfo;
		
		TextAsset textAsset = (TextAsset)Resources.Load( "Texts/ABC", typeof(TextAsset) );
		
		if( !textAsset ) { // error control
			Debug.LogError(" Not TaJson");
			return; 
		}
		
		JsonData jsonData = JsonMapper.ToObject( textAsset.text );
		
		for(int nChapter = 0; nChapter < GameMng.Instance.nMaxChapterNum; nChapter++) // 챕터 숫자
		{
			string chapterKey = "ChapterKey" + (nChapter+1);
			// Chapter keys are tried from "ChapterKey1" up to "ChapterKey" + nMaxChapterNum, so
			// chapters numbered above that limit are never read, and missing ones are skipped.
			if(!JsonDataContainsKey(jsonData, chapterKey))
			{
				continue;
			}
			
			
			SaveChapterInfo sciInfo = new SaveChapterInfo();
			sciInfo.dtStage = new Dictionary<string, SaveStageInfo>();
			// Dictionary.Add throws ArgumentException if the chapter is already present, so
			// dtMapInfo must not already hold a chapter with this key when loading.
			dtMapInfo.Add(chapterKey, sciInfo);
			
			
			
			for(int nStage = 0; nStage < jsonData[chapterKey].Count; nStage++) // 스테이지당 숫자
			{

				for(int i = 0; i < GameMng.Instance.nMaxStageNum; i++)
				{
					string stageKey = "StageKey" + (i+1);
					
					if(!JsonDataContainsKey(jsonData[chapterKey]["dtStage"], stageKey))
					{
						continue;
					}
					
					SaveStageInfo ssiInfo = new SaveStageInfo();
					ssiInfo.dtBlock = new Dictionary<string, SaveBlock>();
					
					GameMng.Instance.dtMapInfo[chapterKey].dtStage.Add(stageKey, ssiInfo);
					
					
					
					// 그리드 셀 입력
					GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].fMainGridCellSizeX = (double)jsonData[chapterKey]["dtStage"][stageKey]["fMainGridCellSizeX"];
					GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].fMainGridCellSizeY = (double)jsonData[chapterKey]["dtStage"][stageKey]["fMainGridCellSizeY"];
					GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].nMainGridCellCntX = (int)jsonData[chapterKey]["dtStage"][stageKey]["nMainGridCellCntX"];
					GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].nMainGridCellCntY = (int)jsonData[chapterKey]["dtStage"][stageKey]["nMainGridCellCntY"];
					GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].fDeployGridCellSizeX = (double)jsonData[chapterKey]["dtStage"][stageKey]["fDeployGridCellSizeX"];
					GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].fDeployGridCellSizeY = (double)jsonData[chapterKey]["dtStage"][stageKey]["fDeployGridCellSizeY"];
					GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].nDeployGridCellCntX = (int)jsonData[chapterKey]["dtStage"][stageKey]["nDeployGridCellCntX"];
					GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].nDeployGridCellCntY = (int)jsonData[chapterKey]["dtStage"][stageKey]["nDeployGridCellCntY"];
					GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].fMainGridAddPositionX = (double)jsonData[chapterKey]["dtStage"][stageKey]["fMainGridAddPositionX"];
					GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].fMainGridAddPositionY = (double)jsonData[chapterKey]["dtStage"][stageKey]["fMainGridAddPositionY"];
					
					// This must come after the nMainGridCellCntX/Y assignments above, because
					// LoadMainGridCellActive sizes its array from those counts.
					LoadMainGridCellActive(ssiInfo, jsonData[chapterKey]["dtStage"][stageKey]);

					//  dictionary 에 데이터 넣기
					GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].dtBlock = new Dictionary<string, SaveBlock>();
					for(int nBlock = 0; nBlock < jsonData[chapterKey]["dtStage"][stageKey]["dtBlock"].Count; nBlock++)
					{
							
						// dtBlock is read as an array, and keys come from the array index, so the
						// third entry becomes "Block2" whatever it contains.
						string block = "Block" + nBlock;
						
						SaveBlock sbInfo = new SaveBlock();
						GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].dtBlock.Add(block, sbInfo);
						
						sbInfo.wPositionX = (double)jsonData[chapterKey]["dtStage"][stageKey]["dtBlock"][nBlock]["wPositionX"];
						sbInfo.wPositionY = (double)jsonData[chapterKey]["dtStage"][stageKey]["dtBlock"][nBlock]["wPositionY"];

						sbInfo.ltBlockPirece = new List<SaveBlockPiece>();
						
						
						for(int nBlockPointCnt = 0; nBlockPointCnt < jsonData[chapterKey]["dtStage"][stageKey]["dtBlock"][nBlock]["ltBlockPirece"].Count; nBlockPointCnt++)
						{
							SaveBlockPiece saveBlockPiece = new SaveBlockPiece();
							sbInfo.ltBlockPirece.Add(saveBlockPiece);
							saveBlockPiece.nPointX = (int)jsonData[chapterKey]["dtStage"][stageKey]["dtBlock"][nBlock]["ltBlockPirece"][nBlockPointCnt]["nPointX"];
							saveBlockPiece.nPointY = (int)jsonData[chapterKey]["dtStage"][stageKey]["dtBlock"][nBlock]["ltBlockPirece"][nBlockPointCnt]["nPointY"];
							saveBlockPiece.BlockGroupNum = (int)jsonData[chapterKey]["dtStage"][stageKey]["dtBlock"][nBlock]["ltBlockPirece"][nBlockPointCnt]["BlockGroupNum"];
							saveBlockPiece.skinName = jsonData[chapterKey]["dtStage"][stageKey]["dtBlock"][nBlock]["ltBlockPirece"][nBlockPointCnt]["skinName"].ToString();
							saveBlockPiece.aniName = jsonData[chapterKey]["dtStage"][stageKey]["dtBlock"][nBlock]["ltBlockPirece"][nBlockPointCnt]["aniName"].ToString();
						}
					}


					GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].dtCompleteBlock = new Dictionary<string, SaveCompleteBlockInfo>();
					
					// dtCompleteBlock is optional here: when the key is missing or holds null, the
					// stage keeps the empty dictionary created just above.
					if(JsonDataContainsKey(jsonData[chapterKey]["dtStage"][stageKey], "dtCompleteBlock") && (object)jsonData[chapterKey]["dtStage"][stageKey]["dtCompleteBlock"] != null)
					{
						for(int nCBlock = 0; nCBlock < jsonData[chapterKey]["dtStage"][stageKey]["dtCompleteBlock"].Count; nCBlock++)
						{
							
							// Completed groups are keyed by their group number, so group 4 becomes
							// "ComGroupBlock4"; two entries with the same number make Add throw.
							string block = "ComGroupBlock" + (int)jsonData[chapterKey]["dtStage"][stageKey]["dtCompleteBlock"][nCBlock]["nBlockGroupNum"];
							
							SaveCompleteBlockInfo sbInfo = new SaveCompleteBlockInfo();
							GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].dtCompleteBlock.Add(block, sbInfo);
							
							sbInfo.nMainGridPoinX = (int)jsonData[chapterKey]["dtStage"][stageKey]["dtCompleteBlock"][nCBlock]["nMainGridPoinX"];
							sbInfo.nMainGridPoinY = (int)jsonData[chapterKey]["dtStage"][stageKey]["dtCompleteBlock"][nCBlock]["nMainGridPoinY"];
							sbInfo.nBlockGroupNum = (int)jsonData[chapterKey]["dtStage"][stageKey]["dtCompleteBlock"][nCBlock]["nBlockGroupNum"];

							sbInfo.ltBlockPirece = new List<SaveBlockPiece>();
							
							
							for(int nBlockPointCnt = 0; nBlockPointCnt < jsonData[chapterKey]["dtStage"][stageKey]["dtCompleteBlock"][nCBlock]["ltBlockPirece"].Count; nBlockPointCnt++)
							{
								SaveBlockPiece saveBlockPiece = new SaveBlockPiece();
								sbInfo.ltBlockPirece.Add(saveBlockPiece);
								saveBlockPiece.nPointX = (int)jsonData[chapterKey]["dtStage"][stageKey]["dtCompleteBlock"][nCBlock]["ltBlockPirece"][nBlockPointCnt]["nPointX"];
								saveBlockPiece.nPointY = (int)jsonData[chapterKey]["dtStage"][stageKey]["dtCompleteBlock"][nCBlock]["ltBlockPirece"][nBlockPointCnt]["nPointY"];
								saveBlockPiece.BlockGroupNum = (int)jsonData[chapterKey]["dtStage"][stageKey]["dtCompleteBlock"][nCBlock]["ltBlockPirece"][nBlockPointCnt]["BlockGroupNum"];
								saveBlockPiece.skinName = jsonData[chapterKey]["dtStage"][stageKey]["dtCompleteBlock"][nCBlock]["ltBlockPirece"][nBlockPointCnt]["skinName"].ToString();
								saveBlockPiece.aniName = jsonData[chapterKey]["dtStage"][stageKey]["dtCompleteBlock"][nCBlock]["ltBlockPirece"][nBlockPointCnt]["aniName"].ToString();
								
							}
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// 메인 그리드 셀 활성 정보를 읽는다 (DataLoad2, TargetChapterLoad).
	/// </summary>
	void LoadMainGridCellActive(SaveStageInfo ssiInfo, JsonData jsonStage) {
		// The array is sized [rows, columns] from the counts already stored on ssiInfo, and every
		// cell starts false.
		ssiInfo.arrMainGridCellActive = new bool[ssiInfo.nMainGridCellCntY,ssiInfo.nMainGridCellCntX];
		
		// If the stage has no "arrMainGridCellActive" key, the else branch marks every cell
		// active. If the key is present but its text form is "null", all cells stay false.
		if(JsonDataContainsKey(jsonStage, "arrMainGridCellActive")){
			
			if(((object)jsonStage["arrMainGridCellActive"]).ToString() != "null"){
			int nXCount = 0;
			int nYCount = 0;
			// The flags come as a flat list in row-major order. The column counter wraps to 0 and
			// the row advances once the counter reaches nMainGridCellCntX. With 3 columns, entries
			// 0–2 fill row 0, 3–5 fill row 1 and entry 6 lands at [2, 0]; cells past the end of
			// the list stay false.
			for(int nActive=0; nActive < jsonStage["arrMainGridCellActive"].Count; nActive++){
				if(nXCount >= ssiInfo.nMainGridCellCntX){
					nYCount++;
					nXCount = 0;
					}
				ssiInfo.arrMainGridCellActive[nYCount,nXCount] = (bool)jsonStage["arrMainGridCellActive"][nActive];
				nXCount++;
			}
			}
		} else {
			
			
			for(int yArr=0; yArr<ssiInfo.nMainGridCellCntY; yArr++){
				for(int xArr=0; xArr<ssiInfo.nMainGridCellCntX; xArr++){
					ssiInfo.arrMainGridCellActive[yArr,xArr] = true;
				}
			}
			
		}
		
	}

	/// <summary>
	/// target Chapter Data Load
	/// </summary>
	/// <param name="_nTargetChapter">_n target chapter.</param>
	public void TargetChapterLoad(int _nTargetChapter) {
		
		// Loads the file that TargetChapterDataSave writes for this chapter and adds it under
		// "ChapterKey" + chapter. As in DataLoad2, Add throws if dtMapInfo already holds that key.
		Dictionary<string, SaveChapterInfo> dtMapInfo = GameMng.Instance.dtMapInfo;
		
		string fileName = "ABC" + _nTargetChapter + ".txt";
		
		string filePath = Application.dataPath + "/Resources/Texts/" + fileName ;
		
		
		// File.ReadAllText throws FileNotFoundException when the chapter has no saved file; this
		// method has no fallback for that case.
		string jsonText = File.ReadAllText(filePath); // text file 읽기
		JsonData jsonData = JsonMapper.ToObject(jsonText); // 텍스트 file을 json 파일 
		
		string chapterKey = "ChapterKey" + _nTargetChapter;
		
		SaveChapterInfo sciInfo = new SaveChapterInfo();
		sciInfo.dtStage = new Dictionary<string, SaveStageInfo>();
		dtMapInfo.Add(chapterKey, sciInfo);
		
		// Stage keys are tried from StageKey1 to StageKey100, as DataLoad2 does, and missing ones
		// are skipped.
		for(int nStage = 0; nStage < GameMng.Instance.nMaxStageNum; nStage++) // 스테이지당 숫자
		{
			string stageKey = "StageKey" + (nStage+1);
			
			if(!JsonDataContainsKey(jsonData["dtStage"], stageKey))
			{
				continue;
			}
			
			
			SaveStageInfo ssiInfo = new SaveStageInfo();
			ssiInfo.dtBlock = new Dictionary<string, SaveBlock>();
			
			
			GameMng.Instance.dtMapInfo[chapterKey].dtStage.Add(stageKey, ssiInfo);
			
			
			// 그리드 셀 입력
			GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].fMainGridCellSizeX = (double)jsonData["dtStage"][stageKey]["fMainGridCellSizeX"];
			GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].fMainGridCellSizeY = (double)jsonData["dtStage"][stageKey]["fMainGridCellSizeY"];
			GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].nMainGridCellCntX = (int)jsonData["dtStage"][stageKey]["nMainGridCellCntX"];
			GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].nMainGridCellCntY = (int)jsonData["dtStage"][stageKey]["nMainGridCellCntY"];
			GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].fDeployGridCellSizeX = (double)jsonData["dtStage"][stageKey]["fDeployGridCellSizeX"];
			GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].fDeployGridCellSizeY = (double)jsonData["dtStage"][stageKey]["fDeployGridCellSizeY"];
			GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].nDeployGridCellCntX = (int)jsonData["dtStage"][stageKey]["nDeployGridCellCntX"];
			GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].nDeployGridCellCntY = (int)jsonData["dtStage"][stageKey]["nDeployGridCellCntY"];
			GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].fMainGridAddPositionX = (double)jsonData["dtStage"][stageKey]["fMainGridAddPositionX"];
			GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].fMainGridAddPositionY = (double)jsonData["dtStage"][stageKey]["fMainGridAddPositionY"];
		
			// 메인 그리드 셀 활성 정보
			LoadMainGridCellActive(ssiInfo, jsonData["dtStage"][stageKey]);

			//  dictionary 에 데이터 넣기
			GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].dtBlock = new Dictionary<string, SaveBlock>();
			for(int nBlock = 0; nBlock < jsonData["dtStage"][stageKey]["dtBlock"].Count; nBlock++)
			{
				
				string block = "Block" + nBlock;
				
				SaveBlock sbInfo = new SaveBlock();
				GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].dtBlock.Add(block, sbInfo);
				
				sbInfo.wPositionX = (double)jsonData["dtStage"][stageKey]["dtBlock"][nBlock]["wPositionX"];
				sbInfo.wPositionY = (double)jsonData["dtStage"][stageKey]["dtBlock"][nBlock]["wPositionY"];
				
				sbInfo.ltBlockPirece = new List<SaveBlockPiece>();
				
				
				for(int nBlockPointCnt = 0; nBlockPointCnt < jsonData["dtStage"][stageKey]["dtBlock"][nBlock]["ltBlockPirece"].Count; nBlockPointCnt++)
				{
					SaveBlockPiece saveBlockPiece = new SaveBlockPiece();
					sbInfo.ltBlockPirece.Add(saveBlockPiece);
					saveBlockPiece.nPointX = (int)jsonData["dtStage"][stageKey]["dtBlock"][nBlock]["ltBlockPirece"][nBlockPointCnt]["nPointX"];
					saveBlockPiece.nPointY = (int)jsonData["dtStage"][stageKey]["dtBlock"][nBlock]["ltBlockPirece"][nBlockPointCnt]["nPointY"];
					saveBlockPiece.BlockGroupNum = (int)jsonData["dtStage"][stageKey]["dtBlock"][nBlock]["ltBlockPirece"][nBlockPointCnt]["BlockGroupNum"];
					saveBlockPiece.skinName = jsonData["dtStage"][stageKey]["dtBlock"][nBlock]["ltBlockPirece"][nBlockPointCnt]["skinName"].ToString();
					saveBlockPiece.aniName = jsonData["dtStage"][stageKey]["dtBlock"][nBlock]["ltBlockPirece"][nBlockPointCnt]["aniName"].ToString();
				}
			}
			
			
			GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].dtCompleteBlock = new Dictionary<string, SaveCompleteBlockInfo>();
			// Unlike DataLoad2, dtCompleteBlock is read here without a presence check, so every
			// stage in the chapter file must have that key holding an array.
			for(int nCBlock = 0; nCBlock < jsonData["dtStage"][stageKey]["dtCompleteBlock"].Count; nCBlock++)
			{
				
				string block = "ComGroupBlock" + (int)jsonData["dtStage"][stageKey]["dtCompleteBlock"][nCBlock]["nBlockGroupNum"];
				
				SaveCompleteBlockInfo sbInfo = new SaveCompleteBlockInfo();
				GameMng.Instance.dtMapInfo[chapterKey].dtStage[stageKey].dtCompleteBlock.Add(block, sbInfo);
				
				sbInfo.nMainGridPoinX = (int)jsonData["dtStage"][stageKey]["dtCompleteBlock"][nCBlock]["nMainGridPoinX"];
				sbInfo.nMainGridPoinY = (int)jsonData["dtStage"][stageKey]["dtCompleteBlock"][nCBlock]["nMainGridPoinY"];
				sbInfo.nBlockGroupNum = (int)jsonData["dtStage"][stageKey]["dtCompleteBlock"][nCBlock]["nBlockGroupNum"];
				

				sbInfo.ltBlockPirece = new List<SaveBlockPiece>();
				
				
				for(int nBlockPointCnt = 0; nBlockPointCnt < jsonData["dtStage"][stageKey]["dtCompleteBlock"][nCBlock]["ltBlockPirece"].Count; nBlockPointCnt++)
				{
					SaveBlockPiece saveBlockPiece = new SaveBlockPiece();
					sbInfo.ltBlockPirece.Add(saveBlockPiece);
					saveBlockPiece.nPointX = (int)jsonData["dtStage"][stageKey]["dtCompleteBlock"][nCBlock]["ltBlockPirece"][nBlockPointCnt]["nPointX"];
					saveBlockPiece.nPointY = (int)jsonData["dtStage"][stageKey]["dtCompleteBlock"][nCBlock]["ltBlockPirece"][nBlockPointCnt]["nPointY"];
					saveBlockPiece.BlockGroupNum = (int)jsonData["dtStage"][stageKey]["dtCompleteBlock"][nCBlock]["ltBlockPirece"][nBlockPointCnt]["BlockGroupNum"];
					saveBlockPiece.skinName = jsonData["dtStage"][stageKey]["dtCompleteBlock"][nCBlock]["ltBlockPirece"][nBlockPointCnt]["skinName"].ToString();
					saveBlockPiece.aniName = jsonData["dtStage"][stageKey]["dtCompleteBlock"][nCBlock]["ltBlockPirece"][nBlockPointCnt]["aniName"].ToString();
					
				}
				
				

			}
		}

	}
	
	
	public string pathForDocumentsFile(string filename)
	{		
		// On iOS the last five characters of dataPath are dropped, then everything from the last
		// '/', and "Documents" is appended. For "/x/y/App.app/Data" and "s.txt" this gives
		// "/x/y/Documents/s.txt".
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			
			string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
			path = path.Substring(0, path.LastIndexOf('/'));
			return Path.Combine(Path.Combine(path, "Documents"), filename);
		}else if(Application.platform == RuntimePlatform.Android){
			
			// Android and the remaining platforms both use the parent folder of a Unity path:
			// persistentDataPath here and dataPath below. In the Editor, where dataPath is the
			// project's Assets folder, the file therefore sits in the project folder.
			string path = Application.persistentDataPath;
			path = path.Substring(0, path.LastIndexOf('/'));
			return Path.Combine (path, filename);
		}else{
			string path = Application.dataPath;
			path = path.Substring(0, path.LastIndexOf('/'));
			return Path.Combine (path, filename);	
		}
	}

	/// <summary>
	/// Returns false for null input and for any value that is not a JSON object, such as an array,
	/// number or string. Otherwise it tests the key through JsonData's IDictionary view. Callers
	/// use it before indexing, because LitJson's string indexer throws on a missing key.
	/// </summary>
	public static bool JsonDataContainsKey(JsonData data, string key)
	{
		
		bool result = false;
		
		if(data == null)
		{
			
			return result;
		}
		if(!data.IsObject)
		{
			return result;
		}
		
		IDictionary tdictionary = data as IDictionary;
		if(tdictionary == null)
		{
			return result;
		}
		
		
		if(tdictionary.Contains(key))        
		{
			result = true;            
		}
		return result;
	}
	
	public void writeStringToFile(string str, string filename)
	{
		string path = pathForDocumentsFile(filename);      
		// FileMode.Create replaces any existing file, and WriteLine adds a line terminator after
		// the string.
		FileStream file = new FileStream(path, FileMode.Create, FileAccess.Write); //create the file
		StreamWriter sw = new StreamWriter(file);

		sw.WriteLine(str);  //write the string
		sw.Close();
		file.Close();
	}
	public string readStringFromFile(string filename)
	{
		string path = pathForDocumentsFile(filename);
		if(File.Exists(path))
		{
			FileStream file  = new FileStream(path, FileMode.Open, FileAccess.Read);//read the file
			StreamReader sr = new StreamReader(file);
			string str = null; 
			// Only the first line is returned, so a string written with line breaks comes back cut
			// at the first one. An existing empty file gives null, the same as a missing file.
			str = sr.ReadLine(); //read the string                      
			sr.Close();
			file.Close();                         
			return str;
		}
		return null; //nothing to read that file doesn't exist
	}
}

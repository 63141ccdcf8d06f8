using UnityEngine;

enum LayerNum
{
	/// <summary>
	/// Values go up by one in declaration order from 0; inserting a member shifts every later
	/// value.
	/// </summary>
	eLayerNum_MenuLayer = 0,//메뉴레이어 
	eLayerNum_IngameChapter,// 인게임메인 챕터선택레이어 
	eLayerNum_GameLayer,//게임레이어 
	eLayerNum_Levellayer,//스테이지 레이어 
	eLayerNum_EditChapter,//인게임메인 챕터수정 레이어 
	eLayerNum_Option,//환경설정레이어
	eLayerNum_Exit,//퍼즐한번만에해결.레이어
	eLayerNum_BlockSetup,//블럭스킨레이어 
	eLayerNum_QuestLayer,//퀘스트레이어 
	eLayerNum_ShopLayer//상점 
}

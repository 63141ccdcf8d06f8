using System.Collections.Generic;
using UnityEngine;

// 블럭의 저장하고 있는 정보
public class SaveBlockPiece
{
    /// <summary>
    /// Start cell of the piece, counted within its block group.
    /// </summary>
    public int nPointX;                     // 시작 좌표 X
    public int nPointY;                     // 시작 좌표 Y

    /// <summary>
    /// Matches SaveCompleteBlockInfo.nBlockGroupNum, so pieces can be tied to their group.
    /// </summary>
    public int BlockGroupNum;               // 블럭의 종류 식별번호

    //블럭 스킨 및 애니매이션
    public string skinName;
    /// <summary>
    /// The skin and animation names are restored into SkeletonAnimation, so they must exist in the
    /// skeleton data.
    /// </summary>
    public string aniName;
}

//저장할 블럭 정보들 종합 합친 것
public class SaveCompleteBlockInfo
{
    public int nBlockGroupNum;              // 블럭의 종류 식별번호
    public int nMainGridPoinX;              // Main_Grid 상의  X좌표
    public int nMainGridPoinY;              // Main_Grid 상의  Y좌표

    /// <summary>
    /// The pieces that make up this group. It is null until assigned, because no initializer is
    /// given.
    /// </summary>
    public List<SaveBlockPiece> ltBlockPirece;
}

// 블럭 개별 정보
public class SaveBlock
{
    // 해당 블럭의 중심 위치
    public double wPositionX;               // 중심 위치 X
    /// <summary>
    /// Stored as double, so converting back to Unity float may lose precision.
    /// </summary>
    public double wPositionY;               // 중심 위치 Y

    // 각 해당 정보를 가지고 있는 리스트
    public List<SaveBlockPiece> ltBlockPirece;
}

// 스테이지 정보
public class SaveStageInfo
{
    // 스테이지에 배치된 모든 블럭들의 정보
    public Dictionary<string, SaveBlock> dtBlock;

    //배치된 블럭들 합쳐진 정보
    public Dictionary<string, SaveCompleteBlockInfo> dtCompleteBlock;

    // 그리드
    public bool[,] arrMainGridCellActive;           // 메인 그리드의 blockArr로 큐브 배치 확인

    /// <summary>
    /// Cell size and cell count of the main grid. arrMainGridCellActive is expected to have the
    /// dimensions nMainGridCellCntX by nMainGridCellCntY.
    /// </summary>
    public double fMainGridCellSizeX;               // 메인 그리드 셀 X 크기
    public double fMainGridCellSizeY;               // 메인 그리드 셀 Y 크기
    public int nMainGridCellCntX;                   // 메인 그리드 셀 개수 X
    public int nMainGridCellCntY;                   // 메인 그리드 셀 개수 Y

    /// <summary>
    /// Size and count for the deploy grid, stored separately from the main grid.
    /// </summary>
    public double fDeployGridCellSizeX;             // 나중에 배치용 그리드 셀 X 크기
    public double fDeployGridCellSizeY;             // 나중에 배치용 그리드 셀 Y 크기
    public int nDeployGridCellCntX;                 // 나중에 배치용 그리드 셀 개수 X
    public int nDeployGridCellCntY;                 // 나중에 배치용 그리드 셀 개수 Y

    /// <summary>
    /// Offset of the deploy grid from the main grid.
    /// </summary>
    public double fMainGridAddPositionX;            // 나중에 배치용 그리드를 메인에서 어느 정도 이동할지 X 좌표로 이동
    public double fMainGridAddPositionY;            // 나중에 배치용 그리드를 메인에서 어느 정도 이동할지 Y 좌표로 이동
}

// 챕터 정보
public class SaveChapterInfo
{
    /// <summary>
    /// Keyed by a stage number string. Every dictionary here stays null until assigned.
    /// </summary>
    public Dictionary<string, SaveStageInfo> dtStage;           // "최대 허용 가능한 스테이지 개수" 만큼의 Stage_ Num 으로 연결되는 "SaveStageInfo"의 Dictionary
}

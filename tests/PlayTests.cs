using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Play (jobs 6–10): a stage of chapter 1 built from the shipped levels, its groups dragged with the
/// finger onto the board, the clear and its reward, the in-play buttons, hints and earning hints.
/// </summary>
public class PlayTests : GameTest, IDisposable
{
    // The player log: a script's exception is logged there ("Error: ...") and the game goes on.
    readonly StringWriter m_log = new StringWriter();
    readonly TextWriter m_stderr = Console.Error;

    public PlayTests() { Console.SetError(m_log); }

    public new void Dispose()
    {
        Console.SetError(m_stderr);
        base.Dispose();
    }

    /// <summary>The example's commands; a command the host can't run or a script's exception fails the test.</summary>
    new string Run(params string[] lines)
    {
        string output = base.Run(lines);
        Assert.DoesNotContain("error: ", output);
        Assert.DoesNotContain("Error: ", m_log.ToString());
        return output;
    }

    const string Touch = "call IngameLayer/ScpTouchMng ScpTouchMng ";
    const string Ui = "call IngameUI IngameUIMng ";

    // ---- helpers: the player's way into a stage, and the finger on the board ----

    /// <summary>A start with these PlayerPrefs saved before it.</summary>
    void StartWith(params (string key, int value)[] prefs)
    {
        Start();
        foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
        PlayerPrefs.Save();
        Start();
    }

    /// <summary>Title → chapter select → chapter 1 → stage button, as the player presses them.</summary>
    void Play(int stage)
    {
        AcceptTerms();
        Run(M("onChangeBtn", 1));
        PressChapter(1);
        PressStage(stage);
    }

    /// <summary>The group under BlockMng that holds the pieces of group number n.</summary>
    static Transform Group(int n)
    {
        foreach (Transform g in Find("BlockMng").transform)
            if (g.GetComponent<BlockInfo>().nBlockGroupNum == n) return g;
        return null;
    }

    static Transform Cell(int x, int y)
    {
        return Find("IngameLayer/MainBackGrid").GetComponent<CustomGrid>().GridCell[y, x].transform;
    }

    static Vector3 Screen(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

    static string Finger(string phase, Vector3 s)
    {
        return string.Format(CultureInfo.InvariantCulture, "touch {0} {1} {2}", phase, s.x, s.y);
    }

    /// <summary>Screen positions of these objects, rounded to pixels.</summary>
    static string Places(IEnumerable<Transform> objects)
    {
        return string.Join(" ", objects.Select(t => Screen(t.position)).Select(s => Mathf.RoundToInt(s.x) + "," + Mathf.RoundToInt(s.y)));
    }

    static string Places(Transform group) { return Places(group.Cast<Transform>()); }

    static string CellPlaces(params int[] xy)
    {
        return Places(Enumerable.Range(0, xy.Length / 2).Select(i => Cell(xy[2 * i], xy[2 * i + 1])));
    }

    /// <summary>The board cells (x,y) marked as filled.</summary>
    static string Filled()
    {
        return string.Join(" ", Find("IngameLayer/MainBackGrid").transform.Cast<Transform>()
            .Select(c => c.GetComponent<BlockInfo>()).Where(b => b.bIsChecked)
            .Select(b => b.nBlockCellX + "," + b.nBlockCellY));
    }

    /// <summary>
    /// Puts the finger on the first piece of group n, moves it so that the group's top-left piece
    /// lies over board cell (x, y) (fractions: off its centre; cells off the board reckoned on from cell 0,0), and lifts it.
    /// </summary>
    void Drag(int n, float x, float y)
    {
        Transform group = Group(n);
        Transform piece = group.GetChild(0);
        BlockInfo info = piece.GetComponent<BlockInfo>();
        float minX = group.Cast<Transform>().Min(p => p.GetComponent<BlockInfo>().nBlockCellX);
        float minY = group.Cast<Transform>().Min(p => p.GetComponent<BlockInfo>().nBlockCellY);
        CustomGrid board = Find("IngameLayer/MainBackGrid").GetComponent<CustomGrid>();
        Vector3 target = Cell(0, 0).position + new Vector3((x + info.nBlockCellX - minX) * board.Cell_WidthSize,
            (y + info.nBlockCellY - minY) * board.Cell_HeightSize, 0f);
        Vector3 down = Screen(piece.position);
        Run(Finger("down", down));
        Vector3 to = down + Screen(target) - Screen(piece.position);
        Run(Finger("move", to), Finger("up", to));
    }

    /// <summary>True when a touch on group n picks it up (it leaves its place to follow the finger); the group is let go again.</summary>
    bool Picks(int n)
    {
        Transform piece = Group(n).GetChild(0);
        Vector3 before = piece.position;
        Vector3 s = Screen(before);
        Run(Finger("down", s));
        bool picked = piece.position != before;
        Run(Finger("up", s));
        return picked;
    }

    static int SkinBlocksSaved()
    {
        return Enumerable.Range(0, 24).Count(i => PlayerPrefs.GetInt("BlockSet" + (i / 12 + 1) + "Block" + i % 12) == 1);
    }

    static int Pieces() { return Find("BlockMng").transform.Cast<Transform>().Sum(g => g.childCount); }

    static bool Shown(string path) { return Find(path).activeInHierarchy; }

    static string Text(string path) { return Find(path).GetComponent<Text>().text; }

    static string ClearPopupShown()
    {
        return string.Join(" ", new[] { "ClearPopup1", "ClearPopup2", "ClearPopup3" }.Where(p => Shown("IngameUI/" + p)));
    }

    void CheatClear(int stage = 0)
    {
        if (stage > 0) Run("set - GameMng nCurStageNum " + stage);
        Run(Touch + "onClickChitStageClear", "wait 1");
    }

    // ---- the jobs ----

    [Fact]
    public void Play_DraggingStage1GroupsOntoTheBoardClearsAndSavesTheStage()
    {
        Start();
        Play(1);
        Assert.Equal("1-1", Text("IngameUI/UI_Chapter_Stage"));
        Assert.Equal(6, Pieces());

        Transform piece = Group(0).GetChild(0);
        Assert.Equal(0.5f, piece.localScale.x);
        Run(Finger("down", Screen(piece.position)));
        Assert.Equal(1f, piece.localScale.x);
        Run(Finger("up", Screen(piece.position)));

        Drag(0, 0.3f, -0.2f);
        Assert.Equal("0,0 0,1 1,1", Filled());
        Assert.Equal(CellPlaces(0, 0, 0, 1, 1, 1), Places(Group(0)));
        Assert.Equal("", ClearPopupShown());

        Drag(1, 1, 0);
        Run("wait 1");
        Assert.Equal("ClearPopup3", ClearPopupShown());
        Assert.Equal("Stage 1-1 Clear.", Text("IngameUI/ClearPopup3/Clear_Result_2/StageText"));

        Start();
        Assert.Equal(1, PlayerPrefs.GetInt("UserChapterKey1UserStageKey1"));
    }

    [Fact]
    public void Replay_ClearedStageOpensSolvedAndWaitsForARestart()
    {
        StartWith(("UserChapterKey1UserStageKey1", 1));
        Play(1);
        Assert.Equal(CellPlaces(0, 0, 0, 1, 1, 1), Places(Group(0)));
        Assert.False(Picks(1));

        Run(M("onClick_SetObjectActiveTrue", "IngameUI/PausePopup"), Ui + "onClickRestart IngameUI/PausePopup");
        Assert.False(Shown("IngameUI/PausePopup"));
        Assert.Equal(0.5f, Group(0).GetChild(0).localScale.x);
        Assert.True(Picks(1));
    }

    [Fact]
    public void InPlay_CheatClearPausesPlayAndNextStageBuildsTheNext()
    {
        Start();
        Play(2);
        CheatClear();
        Assert.Equal("ClearPopup1", ClearPopupShown());
        Assert.Equal("Stage 1-2", Text("IngameUI/ClearPopup1/StageText"));
        Assert.False(Picks(0));

        Run(Ui + "onClickNextStageBtn");
        Assert.Equal("", ClearPopupShown());
        Assert.Equal("1-3", Text("IngameUI/UI_Chapter_Stage"));
        Assert.Equal(6, Pieces());
        Assert.True(Picks(0));
    }

    [Fact]
    public void Hint_SpendsOneAndOutlinesASolvedGroup()
    {
        StartWith(("HintHoldCnt", 2));
        Play(1);
        Assert.Equal("2", Text("IngameUI/bt2/HintCntText"));

        Run(Ui + "onClickHint");
        Assert.Equal("1", Text("IngameUI/bt2/HintCntText"));
        Transform outline = Find("IngameLayer/HintBlockMng").transform.GetChild(0);
        bool first = outline.GetComponent<BlockInfo>().nBlockGroupNum == 0;
        Assert.Equal(first ? CellPlaces(0, 0, 0, 1, 1, 1) : CellPlaces(1, 0, 2, 0, 2, 1), Places(outline));
        float alpha = outline.GetChild(0).GetComponent<SkeletonAnimation>().skeleton.Color.a;
        Run("wait 0.1");
        Assert.NotEqual(alpha, outline.GetChild(0).GetComponent<SkeletonAnimation>().skeleton.Color.a);

        Start();
        Assert.Equal(1, PlayerPrefs.GetInt("HintHoldCnt"));
    }

    [Fact]
    public void HintAnimation_ShowsAfter60SecondsAndHidesAtItsEnd()
    {
        Start();
        Play(1);
        Run("wait 58");
        Assert.False(Shown("IngameUI/ApxGetAHintAni"));
        Run("wait 3");
        Assert.True(Shown("IngameUI/ApxGetAHintAni"));
        Run("wait 2");
        Assert.False(Shown("IngameUI/ApxGetAHintAni"));
    }

    [Fact]
    public void EarningHints_VideoGivesOneWithItsOkAnimation_FacebookGivesFiveOnce()
    {
        Start();
        Play(1);
        Run(Ui + "onClick_ApxGet_Hint");
        Assert.True(Shown("IngameUI/ApxGetHintPopup"));

        Run("call VungleMng VngleMngScp ShowVideoVangle");
        Assert.False(Shown("IngameUI/ApxGetHintPopup"));
        Assert.Equal(1, Vungle.PlayCount);
        Assert.Equal("1", Text("IngameUI/bt2/HintCntText"));
        Assert.Equal("1", Text("ShopLayer/HintCntText"));
        Assert.True(Shown("IngameUI/ApxGetAHintAni2"));
        Run("wait 2.1");
        Assert.False(Shown("IngameUI/ApxGetAHintAni2"));

        Run(M("onClick_TelvirixFacebook_HintPlues", "https://facebook.example/page"));
        Assert.Equal("6", Text("IngameUI/bt2/HintCntText"));
        Assert.Equal("6", Text("ShopLayer/HintCntText"));
        Assert.Contains("https://facebook.example/page", EngineHost.OpenedUrls);
        Assert.False(Find("ShopLayer/FacebookBonus").activeSelf);

        Start();
        Assert.False(Find("ShopLayer/FacebookBonus").activeSelf);
        Assert.Equal(6, PlayerPrefs.GetInt("HintHoldCnt"));

        // The video manager made again, as a scene reload does: one video still gives one hint.
        UnityEngine.Object.Instantiate(Find("VungleMng"));
        UnityEngine.Object.Destroy(Find("VungleMng"));
        Run("wait 0.1", "call VungleMng(Clone) VngleMngScp ShowVideoVangle");
        Assert.Equal(7, PlayerPrefs.GetInt("HintHoldCnt"));
    }

    // ---- the rules ----

    // Hint stages (stage % 20 == 10), skin stages (ScpTouchMng.GetIsBlockGetStage), else plain; a replay is plain.
    [Theory]
    [InlineData(10, false, "ClearPopup2", 1, null)]
    [InlineData(30, false, "ClearPopup2", 1, null)]
    [InlineData(1, false, "ClearPopup3", 0, "BlockSet1Block0")]
    [InlineData(6, false, "ClearPopup3", 0, "BlockSet1Block0")]
    [InlineData(29, false, "ClearPopup3", 0, "BlockSet2Block0")]
    [InlineData(2, false, "ClearPopup1", 0, null)]
    [InlineData(7, false, "ClearPopup1", 0, null)]
    [InlineData(10, true, "ClearPopup1", 0, null)]
    public void Clear_RewardsByStage(int stage, bool clearedBefore, string popup, int hints, string skinKey)
    {
        if (clearedBefore) StartWith(("UserChapterKey1UserStageKey" + stage, 1));
        else Start();
        Play(1);
        int skins = SkinBlocksSaved();
        CheatClear(stage);

        Assert.Equal(popup, ClearPopupShown());
        string stageText = Text("IngameUI/" + popup + (popup == "ClearPopup3" ? "/Clear_Result_2" : "") + "/StageText");
        Assert.StartsWith("Stage 1-" + stage, stageText);
        Assert.Equal(hints.ToString(), Text("IngameUI/bt2/HintCntText"));
        Start();
        Assert.Equal(1, PlayerPrefs.GetInt("UserChapterKey1UserStageKey" + stage));
        Assert.Equal(hints, PlayerPrefs.GetInt("HintHoldCnt"));
        Assert.Equal(skinKey == null ? skins : skins + 1, SkinBlocksSaved());
        if (skinKey != null) Assert.Equal(1, PlayerPrefs.GetInt(skinKey));
    }

    [Fact]
    public void Hint_NoneLeftOpensTypeEAndPausesPlay()
    {
        Start();
        Play(1);
        Run(Ui + "onClickHint");
        Assert.True(Shown("ExitPopup/PopupType/type_e"));
        Assert.False(Shown("ExitPopup/PopupType/type_a"));
        Assert.Equal(0, Find("IngameLayer/HintBlockMng").transform.childCount);
        Assert.Equal("0", Text("IngameUI/bt2/HintCntText"));
        Assert.False(Picks(0));
    }

    [Fact]
    public void Hint_OutlinesEachGroupOnceAndNoMoreThanTheStageHas()
    {
        StartWith(("HintHoldCnt", 3));
        Play(1);
        Run(Ui + "onClickHint", Ui + "onClickHint", Ui + "onClickHint");
        Assert.Equal("1", Text("IngameUI/bt2/HintCntText"));
        Assert.Equal(new[] { 0, 1 }, Find("IngameLayer/HintBlockMng").transform.Cast<Transform>()
            .Select(g => g.GetComponent<BlockInfo>().nBlockGroupNum).OrderBy(n => n));
    }

    [Fact]
    public void Hint_SkipsAGroupPlacedRight()
    {
        StartWith(("HintHoldCnt", 3));
        Play(1);
        Drag(0, 0, 0);
        Run(Ui + "onClickHint", Ui + "onClickHint");
        Assert.Equal("2", Text("IngameUI/bt2/HintCntText"));
        Transform outlines = Find("IngameLayer/HintBlockMng").transform;
        Assert.Equal(1, outlines.childCount);
        Assert.Equal(1, outlines.GetChild(0).GetComponent<BlockInfo>().nBlockGroupNum);
    }

    // A drop off the board, partly off it, or onto a taken cell sends the group back where it was.
    [Theory]
    [InlineData(0, 5)]
    [InlineData(2, 0)]
    [InlineData(0, 0)]
    public void Drop_NotAllOnFreeCellsSendsTheGroupBack(int x, int y)
    {
        Start();
        Play(1);
        Drag(0, 0, 0);
        string before = Places(Group(1));
        Drag(1, x, y);
        Assert.Equal(before, Places(Group(1)));
        Assert.Equal(0.5f, Group(1).GetChild(0).localScale.x);
        Assert.Equal("0,0 0,1 1,1", Filled());
        Assert.True(Picks(1));
    }

    [Fact]
    public void PlacedGroup_LiftedOffTheBoardFreesItsCells()
    {
        Start();
        Play(1);
        string before = Places(Group(0));
        Drag(0, 0, 0);
        Drag(0, 0, 5);
        Assert.Equal("", Filled());
        Assert.Equal(before, Places(Group(0)));
    }

    // Stage 2 has one board cell switched off: no piece may land on it, and the board is full without it.
    [Fact]
    public void OffCell_TakesNoPieceAndCountsAsFilled()
    {
        Start();
        Play(2);
        Assert.False(Find("IngameLayer/MainBackGrid").transform.Cast<Transform>().All(c => c.gameObject.activeSelf));
        string before = Places(Group(1));
        Drag(1, 0, 0);
        Assert.Equal(before, Places(Group(1)));
        Assert.Equal("", Filled());

        Drag(0, 0, 0);
        Drag(1, 0, 1);
        Run("wait 1");
        Assert.Equal("0,0 1,0 2,0 0,1 2,1 0,2 1,2 2,2", Filled());
        Assert.Equal("ClearPopup1", ClearPopupShown());
    }

    // Stage 3 is a mode-3 stage: the groups fill 6 of 9 cells; only its solved shape clears it.
    [Theory]
    [InlineData(0, 1, "ClearPopup3", "0,0 1,0 2,0 0,1 1,1 0,2")]
    [InlineData(1, 1, "", "0,0 1,0 2,0 1,1 2,1 1,2")]
    public void Mode3_ClearsInItsSolvedShapeLeavingCellsFree(int x, int y, string popup, string filled)
    {
        Start();
        Play(3);
        Drag(0, 0, 0);
        Drag(1, x, y);
        Run("wait 1");
        Assert.Equal(filled, Filled());
        Assert.Equal(popup, ClearPopupShown());
        Assert.Equal(popup == "" ? 0 : 1, PlayerPrefs.GetInt("UserChapterKey1UserStageKey3"));
    }

    // Stage 3 with a third group that has no stored solution, first or last among the groups: the
    // solved shape clears it (the rest left free), and so does the full board, once.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Mode3_AGroupWithoutASolutionNeitherBlocksNorRepeatsTheClear(bool first)
    {
        Start();
        SaveStageInfo stage = GameMng.Instance.dtMapInfo["ChapterKey1"].dtStage["StageKey3"];
        var pieces = new List<SaveBlockPiece>();
        foreach (int[] p in new[] { new[] { 1, 0 }, new[] { 0, 1 }, new[] { 1, 1 } })
            pieces.Add(new SaveBlockPiece { nPointX = p[0], nPointY = p[1], BlockGroupNum = 2, skinName = "face_01", aniName = "block_03" });
        var blocks = stage.dtBlock.ToList();
        blocks.Insert(first ? 0 : blocks.Count, new KeyValuePair<string, SaveBlock>("Block2",
            new SaveBlock { wPositionX = 4.0, wPositionY = 0.86, ltBlockPirece = pieces }));
        stage.dtBlock = blocks.ToDictionary(b => b.Key, b => b.Value);
        Play(3);
        if (!first) Drag(2, 1, 1);
        Drag(0, 0, 0);
        Drag(1, 0, 1);
        Run("wait 1");
        Assert.Equal("ClearPopup3", ClearPopupShown());
        Assert.Single(EngineHost.SoundsPlayed, "clear");
    }

    // A skin clear: a tap plays the new block's effect; the set's 12th block then opens ClearPopup4 with
    // the set's name (set 1, stages 1–20, is named as the stage select's page names it). Clears of
    // stages 1–19 earn 11 blocks of set 1 at the start.
    [Theory]
    [InlineData(0, 1, 1, null)]
    [InlineData(19, 20, 12, "Color Block Skin Set")]
    public void SkinClear_TapPlaysTheEffect_FullSetOpensClearPopup4(int clearedBefore, int stage, int block, string setName)
    {
        StartWith(Enumerable.Range(1, clearedBefore).Select(i => ("UserChapterKey1UserStageKey" + i, 1)).ToArray());
        Play(1);
        CheatClear(stage);
        string path = "IngameUI/ClearPopup3/BlockSkinObj/Block" + block;
        Assert.Equal($"block_get_{block:D2}_1", Find(path).GetComponent<SkeletonGraphic>().AnimationState.Current);

        Run(Finger("up", new Vector3(360f, 640f, 0f)));
        Assert.Equal($"block_get_{block:D2}_3", Find(path).GetComponent<SkeletonGraphic>().AnimationState.Current);
        Run("wait 3.1");
        Assert.Equal(setName != null, Shown("IngameUI/ClearPopup4"));
        if (setName != null) Assert.Equal(setName, Text("IngameUI/ClearPopup4/Clear_Result_2/SkinSetNameText"));
        Assert.Equal(1, PlayerPrefs.GetInt("BlockSet1Block" + (block - 1)));
    }

    [Fact]
    public void NextStage_OnTheLastStageLeavesPlay()
    {
        Start();
        Play(1);
        CheatClear(100);
        Run(Finger("up", new Vector3(360f, 640f, 0f)), Ui + "onClickNextStageBtn");
        Assert.True(Shown("LevelLayer"));
        Assert.False(Shown("IngameLayer"));
    }

    [Fact]
    public void TargetStage_GoesThereOnlyFromAClearedStage()
    {
        Start();
        Play(2);
        Run(Ui + "TargetStage 1 1");
        Assert.Equal("1-2", Text("IngameUI/UI_Chapter_Stage"));
        CheatClear();
        Run(Ui + "TargetStage 1 1");
        Assert.Equal("1-1", Text("IngameUI/UI_Chapter_Stage"));
        Assert.Equal("", ClearPopupShown());
        Assert.Equal(6, Pieces());
        Assert.True(Picks(0));
    }

    [Fact]
    public void Restart_SendsPlacedGroupsBack()
    {
        Start();
        Play(1);
        string before = Places(Group(0));
        Drag(0, 0, 0);
        Run(Ui + "onClickRestart IngameUI/PausePopup");
        Assert.Equal(before, Places(Group(0)));
        Assert.Equal("", Filled());
        Assert.True(Picks(0));
    }

    [Fact]
    public void Pause_StopsTouchesUntilClosed()
    {
        Start();
        Play(1);
        Run(Ui + "onClickPauseBtn");
        Assert.True(Shown("IngameUI/PausePopup"));
        Assert.False(Picks(0));
        Run(Ui + "onClickPauseBtn");
        Assert.False(Shown("IngameUI/PausePopup"));
        Assert.True(Picks(0));
    }

    // Leaving play, and going to the chapter from it, empty the board and show stage select.
    [Theory]
    [InlineData("onIngameExit")]
    [InlineData("onClickGoChapter")]
    public void LeavePlay_EmptiesTheBoardAndShowsStageSelect(string method)
    {
        StartWith(("HintHoldCnt", 1));
        Play(1);
        Run(Ui + "onClickHint");
        Run(M(method));
        Assert.True(Shown("LevelLayer"));
        Assert.False(Shown("IngameLayer"));
        Assert.Equal(0, Find("BlockMng").transform.childCount);
        Assert.Equal(0, Find("IngameLayer/HintBlockMng").transform.childCount);
    }

    // The back key in play: a clear popup first (moving on), then the exit popup, then the pause toggle.
    [Fact]
    public void BackKey_InPlayClosesClearPopupThenExitPopupThenTogglesPause()
    {
        Start();
        Play(2);
        CheatClear();
        Run(M("onClick_SetObjectActiveTrue", "ExitPopup"));

        Run("key escape");
        Assert.Equal("", ClearPopupShown());
        Assert.Equal("1-3", Text("IngameUI/UI_Chapter_Stage"));
        Assert.True(Shown("ExitPopup"));

        Run("key escape");
        Assert.False(Shown("ExitPopup"));
        Assert.False(Shown("IngameUI/PausePopup"));
        Assert.True(Picks(0));

        Run("key escape");
        Assert.True(Shown("IngameUI/PausePopup"));
        Assert.False(Picks(0));
        Run("key escape");
        Assert.False(Shown("IngameUI/PausePopup"));
        Assert.True(Shown("IngameLayer"));
    }

    // On a skin clear the first back press plays the pending effect; the second moves on.
    [Fact]
    public void BackKey_OnASkinClearPlaysTheEffectFirst()
    {
        Start();
        Play(1);
        CheatClear();
        Run("key escape");
        Assert.Equal("ClearPopup3", ClearPopupShown());
        Assert.Equal("block_get_01_3", Find("IngameUI/ClearPopup3/BlockSkinObj/Block1").GetComponent<SkeletonGraphic>().AnimationState.Current);
        Run("key escape");
        Assert.Equal("", ClearPopupShown());
        Assert.Equal("1-2", Text("IngameUI/UI_Chapter_Stage"));
    }
}

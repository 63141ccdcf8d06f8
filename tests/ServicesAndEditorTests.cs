using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.example.mylibrary;
using GoogleMobileAds.Api;
using GooglePlayGames;
using LitJson;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The shop and the plugin, the level editor, the level files, Google Play Games, ads and Adjust
/// (jobs 11, 15, 16, 17, 18, 20), then the rules they rest on.
/// </summary>
public class ServicesAndEditorTests : GameTest
{
    const string Interstitial = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    const string InHouse = "YOUR_INHOUSE_INTERSTITIAL_AD_UNIT_ID";

    string LevelFile { get { return Path.Combine(DataPath, "Resources", "Texts", "ABC.txt"); } }

    static string Label(string path) { return Find(path).GetComponent<Text>().text; }

    static List<string> Reported { get { return ((PlayGamesPlatform)Social.Active).Reported; } }

    static bool BannerShows { get { return BannerView.Last != null && BannerView.Last.IsShowing; } }

    static string E(string method) { return "call EditUIMng EditUIMng " + method; }

    void Tap(int x, int y) { Run("touch down " + x + " " + y, "touch up " + x + " " + y); }

    void DragFinger(int x0, int y0, int x1, int y1)
    {
        Run("touch down " + x0 + " " + y0, "touch move " + x1 + " " + y1, "touch up " + x1 + " " + y1);
    }

    /// <summary>Saved clears of the first n stages (chapter by chapter), then a restart.</summary>
    void StartWithClears(int n)
    {
        Start();
        for (int i = 0; i < n; i++) PlayerPrefs.SetInt("UserChapterKey" + (i / 100 + 1) + "UserStageKey" + (i % 100 + 1), 1);
        PlayerPrefs.Save();
        Start();
    }

    /// <summary>
    /// Edit mode, chapter 1, a new stage (after a look at stage lookedAt, if any); the inspector sizes a
    /// 3x1 board of 1.0 cells (screen x 232, 360, 488 at y 640) and a 4x2 standby grid of 0.5 cells
    /// (x 0, 64, 128, 192 at y 46, 110).
    /// </summary>
    void OpenEditor(int stage, int lookedAt = 0)
    {
        Start();
        Run(M("onChangeBtn", 4));
        PressChapter(1);
        if (lookedAt > 0) { PressStage(lookedAt); Run("key escape"); }
        PressStage(stage);
        Run("set EditLayer/EditMainBackGrid CustomGrid Cell_WidthCnt 3",
            "set EditLayer/EditMainBackGrid CustomGrid Cell_HeightCnt 1",
            "set EditLayer/EditMainBackGrid CustomGrid Cell_WidthSize 1",
            "set EditLayer/EditStandbyGrid CustomGrid Cell_WidthCnt 4",
            "set EditLayer/EditStandbyGrid CustomGrid Cell_HeightCnt 2",
            "set EditLayer/EditStandbyGrid CustomGrid Cell_WidthSize 0.5",
            E("SetupGrid"), E("InitMainBackGridActive"));
    }

    static Transform Cell(string grid, int i) { return Find(grid).transform.GetChild(i); }

    // ---- Job 11: shop ----

    [Fact]
    public void Shop_ShowsPricesAndHints_BuyingIsUnpaid_PaidAnswersGrant()
    {
        Start();
        EngineHost.SystemLanguage = SystemLanguage.Korean;
        Run(M("onChangeBtn", 9));
        Assert.Equal("Shop", Label("PageTitleText"));
        string[] items = { "RemoveAds", "Hint5", "Hint30", "Hint60" };
        Assert.Equal(new[] { "KRW 2,200", "KRW 1,100", "KRW 5,500", "KRW 11,000" },
            items.Select(i => Label("ShopLayer/ShopContent/" + i + "/PriceText")));
        Assert.Equal("0", Label("ShopLayer/HintCntText"));

        // Every buy button, in the shop and in play, reaches the store, which answers unpaid.
        for (int i = 0; i < 4; i++) Run("call ShopMng ShopMng onClick_Inapp " + i);
        for (int i = 1; i < 4; i++) Run("call IngameUI IngameUIMng onClick_Inapp " + i);
        Assert.Equal(new[] { "InApp01", "InApp02", "InApp03", "InApp04", "InApp02", "InApp03", "InApp04" },
            UnityBinder.Calls.Where(c => c.StartsWith("InApp")));
        Assert.Equal("0", Label("ShopLayer/HintCntText"));
        Assert.Equal(0, PlayerPrefs.GetInt("HintHoldCnt"));
        Assert.True(BannerShows);

        // The paid answers, as the plugin would send them.
        Run("call PluginMgr PluginMgr InAppPlusHint In02");
        Assert.Equal("5", Label("ShopLayer/HintCntText"));
        Run("call PluginMgr PluginMgr InAppPlusHint In03", "call PluginMgr PluginMgr InAppPlusHint In04");
        Assert.Equal("95", Label("ShopLayer/HintCntText"));
        Assert.Equal("95", Label("IngameUI/bt2/HintCntText"));
        Run("call PluginMgr PluginMgr InAppPlusHint In01");
        Assert.False(BannerShows);

        Start();
        Assert.Equal(95, PlayerPrefs.GetInt("HintHoldCnt"));
        Assert.Equal(1, PlayerPrefs.GetInt("DeleteAds"));
    }

    [Fact]
    public void Plugin_InitText_VersionCheck_GalleryImageShown()
    {
        Start();
        Assert.Equal("Init Plugin Result : OK", Label("PluginMgr/PluginText"));

        Run("call PluginMgr PluginMgr onClick");
        Assert.Equal("1.0", Label("PluginMgr/PluginText"));
        Assert.Contains("getMarketVersionFast", UnityBinder.Calls);
        Assert.Empty(EngineHost.OpenedUrls);
        // A newer store version by number (1.10 after 1.9) offers the update.
        UnityBinder.AppVersion = "1.9";
        UnityBinder.MarketVersion = "1.10";
        Run("call PluginMgr PluginMgr onClick");
        Assert.Single(EngineHost.OpenedUrls, u => u.StartsWith("market://"));

        Run("call PluginMgr PluginMgr onClickGallery");
        Assert.Contains("OpenGallery", UnityBinder.Calls);
        Image image = Find("PluginMgr/PluginImage").GetComponent<Image>();
        Assert.Null(image.sprite);

        // The gallery's answer: a 3x2 PNG (signature and header).
        string png = Path.Combine(Root, "picked.png");
        File.WriteAllBytes(png, new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13,
            0x49, 0x48, 0x44, 0x52, 0, 0, 0, 3, 0, 0, 0, 2, 8, 6, 0, 0, 0, 0, 0, 0, 0 });
        Run("call PluginMgr PluginMgr OnImageResult " + png, "wait 0.1");
        Assert.Equal("file://" + png, Label("PluginMgr/PluginText"));
        Assert.Equal(new Rect(0, 0, 3, 2), image.sprite.rect);

        // A second image replaces the first, whose sprite and texture are destroyed.
        Sprite first = image.sprite;
        Run("call PluginMgr PluginMgr OnImageResult " + png, "wait 0.1");
        Assert.True(first == null && first.texture == null);
        Assert.True(image.sprite != null && image.sprite.texture != null);
    }

    // ---- Job 15: level editor ----

    [Fact]
    public void Editor_MakesALevel_SavesIt_NextStartPlaysIt()
    {
        // Stage 5, only looked at, is saved too, with its fallback 10x10 board.
        OpenEditor(4, 5);
        Assert.True(Find("EditLayer").activeSelf);
        Assert.Equal("1-4", Label("EditUILayer/UI_Chapter_Stage"));
        Assert.Equal(3, Find("EditLayer/EditMainBackGrid").transform.childCount);
        Assert.Equal(8, Find("EditLayer/EditStandbyGrid").transform.childCount);

        // Cell 2,0 switched off.
        Run(E("onClickMode1"));
        Tap(488, 640);
        Run(E("onClickMode1"));
        Assert.False(Cell("EditLayer/EditMainBackGrid", 2).GetComponent<BlockInfo>().bIsActive);

        // A block by number, deleted again; then group 0 on cells 0,0 and 1,0.
        Run(E("onClickBlockNumBtn 3"));
        Tap(232, 640);
        Assert.Equal("block_04", Cell("EditLayer/EditMainBackGrid", 0).GetComponentInChildren<SkeletonAnimation>().AnimationName);
        Run(E("InitMainGrid"));
        Assert.Equal(0, Cell("EditLayer/EditMainBackGrid", 0).childCount);
        Run(E("onClickBlockNumBtn 0"));
        Tap(232, 640);
        Tap(360, 640);

        // Deploy mode makes one group of the two pieces; it is dragged onto standby cell 1,1.
        Run(E("onClickBlockDeployBtn"));
        Transform group = Find("EditLayer/DeployBlockLayer").transform.GetChild(0);
        Assert.Equal(1, Find("EditLayer/DeployBlockLayer").transform.childCount);
        Assert.Equal(2, group.childCount);
        DragFinger(232, 640, 64, 110);
        Assert.Equal(Cell("EditLayer/EditStandbyGrid", 5).position, group.position);

        // Deploy mode left again before the save: the group is still saved.
        Run(E("onClickBlockDeployBtn"), E("onClickDataSave"));
        Run("key escape");
        Assert.Equal(0, Find("EditLayer/DeployBlockLayer").transform.childCount);

        // The next start plays it: two board cells (2,0 is off), one group that fills them.
        Start();
        Assert.Equal(5, GameMng.Instance.dtMapInfo["ChapterKey1"].dtStage.Count);
        PressChapter(1);
        PressStage(4);
        Transform board = Find("IngameLayer/MainBackGrid").transform;
        Assert.Equal(new[] { true, true, false }, board.Cast<Transform>().Select(c => c.gameObject.activeSelf));
        Transform piece = Find("BlockMng").transform.GetChild(0).GetChild(0);
        Assert.Equal("block_01", piece.GetComponent<SkeletonAnimation>().AnimationName);
        DragFinger(64, 193, 296, 512);
        Run("wait 1");
        Assert.Equal(board.GetChild(0).position, piece.position);
        Assert.True(Find("IngameUI/ClearPopup1").activeSelf);
        Assert.Equal("Stage 1-4", Label("IngameUI/ClearPopup1/StageText"));

        // Back from a look at stage 2 in the editor leaves none of its groups: mode-3 stage 3 clears.
        Start();
        Run(M("onChangeBtn", 4));
        PressChapter(1);
        PressStage(2);
        Run("key escape", "key escape", "key escape", M("onChangeBtn", 1));
        PressChapter(1);
        PressStage(3);
        DragFinger(64, 193, 360, 384);
        DragFinger(320, 193, 296, 512);
        Run("wait 1");
        Assert.True(Find("IngameUI/ClearPopup3").activeSelf);
    }

    [Fact]
    public void Editor_Mode2_PlacesAndDeletesStandbyBlocks_AndLeavesTheStandbyGridInPlace()
    {
        OpenEditor(4);
        Vector3 firstCell = Cell("EditLayer/EditStandbyGrid", 0).position;
        Run(E("onClickMode2"), E("onClickBlockNumBtn 2"));
        Tap(64, 110);
        Transform cell = Cell("EditLayer/EditStandbyGrid", 5);
        Assert.Equal("block_03", cell.GetComponentInChildren<SkeletonAnimation>().AnimationName);
        Run(E("onClickMode2BlockDelete"));
        Assert.Equal(0, cell.childCount);

        // Back to the board, then deploy mode: the standby grid must not follow the finger.
        Run(E("onClickMode2"), E("onClickBlockDeployBtn"));
        Assert.Equal(firstCell, Cell("EditLayer/EditStandbyGrid", 0).position);
    }

    // SetupGrid on stage 2 (3x3, cell 1,1 off) made 4x3: cells keep their on/off place.
    [Fact]
    public void Editor_SetupGrid_KeepsSwitchedOffCellsInPlace()
    {
        Start();
        Run(M("onChangeBtn", 4));
        PressChapter(1);
        PressStage(2);
        Run("set EditLayer/EditMainBackGrid CustomGrid Cell_WidthCnt 4", E("SetupGrid"));
        CustomGrid board = Find("EditLayer/EditMainBackGrid").GetComponent<CustomGrid>();
        Assert.False(board.GridCell[1, 1].GetComponent<BlockInfo>().bIsActive);
        Assert.True(board.GridCell[1, 0].GetComponent<BlockInfo>().bIsActive);
    }

    // GameBlockMng.CreateBlock: two sample groups of three pieces, each at its start position.
    [Fact]
    public void Editor_CreateBlock_BuildsTheSampleGroups()
    {
        OpenEditor(4);
        Run("call BlockMng GameBlockMng CreateBlock");
        Transform blocks = Find("BlockMng").transform;
        Assert.Equal(2, blocks.childCount);
        Assert.Equal(new[] { 3, 3 }, blocks.Cast<Transform>().Select(g => g.childCount));
        Assert.Equal(new Vector3(2f, 0.5f, 1f), blocks.GetChild(1).GetComponent<PuzzleBluckInfo>().vecFirstPos);
        Assert.Equal("face_01", blocks.GetChild(0).GetChild(0).GetComponent<SkeletonAnimation>().skeleton.SkinName);
    }

    // ---- Job 16: level files ----

    [Fact]
    public void LevelFiles_RoundTrip_PerChapterFile_AndDocumentsFiles()
    {
        Start();
        string before = File.ReadAllText(LevelFile);
        Run("call - DataInOutMng DataSave");
        Assert.Equal(JsonMapper.ToObject(before).ToJson(), JsonMapper.ToObject(File.ReadAllText(LevelFile)).ToJson());

        // Chapter 1 saved to its own file while chapter 2 is current, and loaded back from it.
        Dictionary<string, SaveChapterInfo> map = GameMng.Instance.dtMapInfo;
        string chapter1 = JsonMapper.ToJson(map["ChapterKey1"]);
        Run("set - GameMng nCurChapterNum 2", "call - DataInOutMng TargetChapterDataSave 1");
        Assert.True(File.Exists(Path.Combine(DataPath, "Resources", "Texts", "ABC1.txt")));
        map.Remove("ChapterKey1");
        Run("call - DataInOutMng TargetChapterLoad 1");
        Assert.Equal(chapter1, JsonMapper.ToJson(map["ChapterKey1"]));
        Assert.Equal(3, map["ChapterKey1"].dtStage.Count);
        Assert.False(map["ChapterKey1"].dtStage["StageKey2"].arrMainGridCellActive[1, 1]);

        // DataLoad, in play, makes each stage's blocks of the level file with their pieces.
        PressChapter(1);
        PressStage(1);
        Run("call - DataInOutMng DataLoad");
        List<GameObject> blocks = EngineHost.Roots.Where(g => g.GetComponent<PuzzleBluckInfo>() != null).ToList();
        Assert.Equal(6, blocks.Count);
        Assert.Equal(new Vector3(0.5f, 0.86f, 1f), blocks[0].GetComponent<PuzzleBluckInfo>().vecFirstPos);
        Assert.All(blocks, b => Assert.True(b.transform.childCount >= 3));

        // Documents files sit beside the Assets folder (on a desktop).
        Assert.Equal("= " + Path.Combine(Root, "note.txt") + "\n", Run("call - DataInOutMng pathForDocumentsFile note.txt"));
        Run("call - DataInOutMng writeStringToFile hello note.txt");
        Assert.Equal("hello\n", File.ReadAllText(Path.Combine(Root, "note.txt")));
        Assert.Equal("= hello\n", Run("call - DataInOutMng readStringFromFile note.txt"));
        Assert.Equal("", Run("call - DataInOutMng readStringFromFile none.txt"));
    }

    // ---- Job 17: Google Play Games ----

    [Fact]
    public void Gpgs_SignIn_ClearPostsAchievementAndScore_ShowsBoards_Logout()
    {
        StartWithClears(49);
        Run("wait 0.1");
        Assert.True(Social.localUser.authenticated);
        Assert.Equal("= Local Player\n", Run("call GpgsMng GpgsMng GetNameGPGS"));
        Assert.NotNull(Singleton<GpgsMng>.GetInstance.GetImageGPGS());

        Run("call GpgsMng GpgsMng LogoutGPGS");
        Assert.False(Social.localUser.authenticated);
        Assert.Equal("", Run("call GpgsMng GpgsMng GetNameGPGS"));

        // Signed out, the 50th clear posts nothing and marks nothing; signed in again, the next clear posts it.
        PressChapter(1);
        PressStage(50);
        Run("call IngameLayer/ScpTouchMng ScpTouchMng onClickChitStageClear", "wait 1");
        Assert.Empty(Reported);
        Assert.Equal(0, PlayerPrefs.GetInt("ACHIEVEMENT_ID_0"));
        Run("call GpgsMng GpgsMng LoginGPGS", "wait 0.1", "call IngameUI IngameUIMng onClickNextStageBtn",
            "call IngameLayer/ScpTouchMng ScpTouchMng onClickChitStageClear", "wait 1");
        Assert.Equal(new[] { "achievement ACHIEVEMENT_ID_0 100", "score 51 LEADERBOARD_ID" }, Reported);

        Run(M("onClickGoogleAchivment"), "call GpgsMng GpgsMng ShowLeaderboard");
        Assert.Equal(new[] { "achievements UI", "leaderboard UI" }, Reported.Skip(2));
    }

    // ---- Job 18: ads ----

    [Fact]
    public void Ads_Banner_InterstitialOnScreensAndNextStage_InHouseAfterFadeOut()
    {
        Start();
        Assert.True(BannerShows);

        // The title's tab: fading in shows nothing, fading out shows the in-house ad.
        Run("call MenuLayer/TabBtn TabBtnController onClickTapBtn", "wait 1");
        Assert.Empty(InterstitialAd.Shown);
        Run("call MenuLayer/TabBtn TabBtnController onClickTapBtn", "wait 1");
        Assert.Equal(new[] { InHouse }, InterstitialAd.Shown);

        Run(M("onChangeBtn", 1));
        Assert.Equal(2, InterstitialAd.Shown.Count);
        Run("wait 61");
        PressChapter(1);
        Assert.Equal(3, InterstitialAd.Shown.Count);
        PressStage(2);
        Run("call IngameLayer/ScpTouchMng ScpTouchMng onClickChitStageClear", "wait 61");
        Run("call IngameUI IngameUIMng onClickNextStageBtn");
        Assert.Equal("1-3", Label("IngameUI/UI_Chapter_Stage"));
        Assert.Equal(new[] { InHouse, Interstitial, Interstitial, Interstitial }, InterstitialAd.Shown);
    }

    // ---- Job 20: Adjust ----

    [Fact]
    public void Adjust_TokenOfChapterAndStage()
    {
        Start();
        Assert.Equal("= YOUR_ADJUST_EVENT_TOKEN_1_1\n", Run("call - AdjustDataMng GetAdjustToken 1 1"));
        Assert.Equal("= YOUR_ADJUST_EVENT_TOKEN_1_3\n", Run("call - AdjustDataMng GetAdjustToken 1 3"));
    }

    // ---- Rules ----

    // AdMngScp: after an interstitial, none for a minute.
    [Theory]
    [InlineData(59, 1)]
    [InlineData(61, 2)]
    public void Ads_InterstitialWaitsAMinute(int seconds, int shown)
    {
        Start();
        Run("call AdMng AdMngScp Show_Interstitial", "wait " + seconds, "call AdMng AdMngScp Show_Interstitial");
        Assert.Equal(shown, InterstitialAd.Shown.Count);
    }

    // Ads removed (saved): no banner at start, no interstitial or in-house ad, not sold again.
    [Fact]
    public void Ads_RemovedAds_NoBannerAtStart_NoAdsShown_NotSoldAgain()
    {
        Start();
        PlayerPrefs.SetInt("DeleteAds", 1);
        PlayerPrefs.Save();
        Start();
        Assert.NotNull(BannerView.Last);
        Assert.False(BannerShows);
        Run(M("onChangeBtn", 1), "call AdMng AdMngScp Show_InHousAd", "call ShopMng ShopMng onClick_Inapp 0");
        Assert.Empty(InterstitialAd.Shown);
        Assert.DoesNotContain("InApp01", UnityBinder.Calls);
    }

    // GpgsMng.ProgressiveAchievement: the tier reached by the saved clears, posted once.
    [Theory]
    [InlineData(49, null)]
    [InlineData(50, "ACHIEVEMENT_ID_0")]
    [InlineData(100, "ACHIEVEMENT_ID_1")]
    [InlineData(200, "ACHIEVEMENT_ID_2")]
    [InlineData(500, "ACHIEVEMENT_ID_3")]
    [InlineData(1000, "ACHIEVEMENT_ID_4")]
    public void Gpgs_AchievementTierPostedOnce(int clears, string achievement)
    {
        StartWithClears(clears);
        Run("call GpgsMng GpgsMng ProgressiveAchievement PlayCount 0", "call GpgsMng GpgsMng ProgressiveAchievement PlayCount 0");
        Assert.Equal(achievement == null ? new string[0] : new[] { "achievement " + achievement + " 100" }, Reported);
    }

    // DataLoad2: a stage without its active-cell list has every cell on; one whose completed list is
    // null (as the editor saves a stage with no completed group) has none; either way the rest of
    // the file loads.
    [Theory]
    [InlineData("arrMainGridCellActive", 0, 2)]
    [InlineData("dtCompleteBlock", 1, 0)]
    public void LevelFiles_MissingListsGetDefaults(string key, int cellsOff, int completed)
    {
        JsonData levels = JsonMapper.ToObject(File.ReadAllText(LevelFile));
        JsonData stage = levels["ChapterKey1"]["dtStage"]["StageKey2"];
        if (key == "dtCompleteBlock") stage[key] = null;
        else ((IDictionary)stage).Remove(key);
        File.WriteAllText(LevelFile, levels.ToJson());
        Start();
        Dictionary<string, SaveStageInfo> stages = GameMng.Instance.dtMapInfo["ChapterKey1"].dtStage;
        Assert.Equal(3, stages.Count);
        Assert.Equal(cellsOff, stages["StageKey2"].arrMainGridCellActive.Cast<bool>().Count(on => !on));
        Assert.Equal(completed, stages["StageKey2"].dtCompleteBlock.Count);
    }
}

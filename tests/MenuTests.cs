/*
 * Drives the menu side of the game through its command host and checks the results on the scene
 * and in PlayerPrefs. Each test starts the scene, sometimes with saved stage clears, then sends
 * button calls, key presses, drags and waits, and reads objects back by path. The helpers write
 * saved progress as PlayerPrefs keys, read text and visibility, sum up a stage button's faces as
 * one string, and collect page dots or components under an object. The facts walk whole menu
 * flows. The theories at the end pin down the rules beneath them against tables of cases.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using GooglePlayGames;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The menu jobs: start, terms, navigation, chapter and stage select, block skins, options, quests,
/// the small behaviours; then the rules they rest on.
/// </summary>
public class MenuTests : GameTest
{
    // A restart on saved progress: clears[i] stages (1 up) cleared in chapter i + 1.
    void StartWithClears(params int[] clears)
    {
        // The first Start points the game and its PlayerPrefs at this test's prefs folder before
        // any key is written; the second Start restarts the game so it loads the clears just
        // saved.
        Start();
        // For example StartWithClears(3, 2) writes UserChapterKey1UserStageKey1 to 3 and
        // UserChapterKey2UserStageKey1 to 2, each set to 1; stages not listed get no key at all.
        for (int c = 0; c < clears.Length; c++)
            for (int s = 1; s <= clears[c]; s++) PlayerPrefs.SetInt("UserChapterKey" + (c + 1) + "UserStageKey" + s, 1);
        PlayerPrefs.Save();
        Start();
    }

    /// <summary>
    /// Uses activeInHierarchy, so an object counts as shown only when it and all of its ancestors
    /// are active.
    /// </summary>
    static bool Shown(string path) { return Find(path).activeInHierarchy; }

    static string Text(string path) { return Find(path).GetComponent<Text>().text; }

    static string StagePath(int stage)
    {
        // Twenty stage buttons a page: stage 37 gives (36 / 20) + 1, so Page2, and stage 100 gives
        // Page5.
        return "LevelLayer/StageScrollLayer/LevelContentGroup/Page" + ((stage - 1) / 20 + 1) + "/Stage" + stage;
    }

    // What a stage button shows: pressable or not, then its visible faces and marks.
    static string Look(int stage)
    {
        GameObject btn = Find(StagePath(stage));
        // The summary starts with on or off from the Button's interactable flag, then lists, in
        // the fixed order of seen, each entry that is visible.
        var parts = new List<string> { btn.GetComponent<Button>().interactable ? "on" : "off" };
        string[] seen = { "Open", "Open/StarImg", "Open/Clear", "BlockOpen", "BlockOpen/Hint", "BlockOpen/Back2", "Close/Hint", "Close/Lock", "BlockClose" };
        foreach (string s in seen)
        {
            string[] names = s.Split('/');
            Transform t = btn.transform.Find(names[0]);
            // A two-part entry is visible only when both the child and its own child are
            // activeSelf. activeSelf ignores the button's ancestors, so a button on a hidden page
            // still reads as it is set. Every listed child must exist under each stage button, or
            // Find gives null and the check throws.
            bool visible = t.gameObject.activeSelf && (names.Length == 1 || t.Find(names[1]).gameObject.activeSelf);
            if (visible) parts.Add(s);
        }
        return string.Join(" ", parts);
    }

    // Blocks held in a skin set, as saved.
    static int SavedSkinBlocks(int set)
    {
        // Counts which of blocks 0 to 11 of the set have their BlockSet{set}Block{b} key saved as
        // 1; a missing key reads 0 and is not counted.
        return Enumerable.Range(0, 12).Count(b => PlayerPrefs.GetInt("BlockSet" + set + "Block" + b) == 1);
    }

    // The page dots (the clones of the hidden template) of a page control, on or off.
    static bool[] Dots(string path)
    {
        // Keeps only the active direct children that carry a Toggle, which drops the hidden
        // template, and returns their isOn values in child order; { false, true } means the second
        // of two pages is current.
        return Find(path).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.GetComponent<Toggle>() != null)
            .Select(t => t.GetComponent<Toggle>().isOn).ToArray();
    }

    // The components of a type under an object, at any depth.
    static List<T> Under<T>(Transform t) where T : Component
    {
        // Searches depth first below t, never t itself, taking at most one T per object and
        // putting each child's finds right after the child.
        var found = new List<T>();
        foreach (Transform c in t)
        {
            if (c.GetComponent<T>() != null) found.Add(c.GetComponent<T>());
            found.AddRange(Under<T>(c));
        }
        return found;
    }

    [Fact]
    public void Start_LoadsLevelsAndSavedProgress()
    {
        Start();
        // The loaded map data must hold three stage entries under ChapterKey1.
        Assert.Equal(3, GameMng.Instance.dtMapInfo["ChapterKey1"].dtStage.Count);
        // On a fresh prefs folder the terms popup, the Facebook bonus and the banner are all up,
        // and the touch text starts empty until its first blink.
        Assert.True(Shown("TELVIRIX_TermsPopup"));
        Assert.True(Find("ShopLayer/FacebookBonus").activeSelf);
        Assert.True(BannerView.Last.IsShowing);
        Assert.Equal("", Text("MenuLayer/TouchText"));
        // Half a second in, the Play Games user is signed in and the touch text has blinked on.
        Run("wait 0.5");
        Assert.True(PlayGamesPlatform.Instance.localUser.authenticated);
        Assert.Equal("Touch the Screen", Text("MenuLayer/TouchText"));

        // Together these saved flags keep the terms popup, the Facebook bonus and the banner
        // hidden at the next start, and HintHoldCnt sets the hints held.
        foreach (string key in new[] { "DeleteAds", "ApxTermsSign", "ApxFacebookHintPlus" }) PlayerPrefs.SetInt(key, 1);
        PlayerPrefs.SetInt("HintHoldCnt", 4);
        PlayerPrefs.Save();
        // The flags above survive the restarts inside StartWithClears, because they sit in the
        // same prefs file.
        StartWithClears(3);
        Assert.False(Shown("TELVIRIX_TermsPopup"));
        Assert.False(Find("ShopLayer/FacebookBonus").activeSelf);
        Assert.False(BannerView.Last.IsShowing);
        Assert.Equal(4, UserMng.Instance.GetUserHintCnt());
        // Stages 1 and 3 earned the first two blocks of skin set 1.
        Assert.Equal(2, SavedSkinBlocks(1));
        Run(M("onChangeBtn", 1));
        // One star per cleared stage here: 3 clears read 3, as 3 + 2 clears read 5 in the chapter
        // select test.
        Assert.Equal("3", Text("StageStar/StarText"));
    }

    [Fact]
    public void Terms_BothTogglesSignAndAreRemembered()
    {
        Start();
        // One toggle alone is not enough: OK leaves the popup up and ApxTermsSign at 0.
        Run("set TELVIRIX_TermsPopup/Base/Toggle_1 Toggle isOn true", M("onClickTermsOkBtn"));
        Assert.True(Shown("TELVIRIX_TermsPopup"));
        Assert.Equal(0, PlayerPrefs.GetInt("ApxTermsSign"));
        // Each of the two links opens a page under the policy site, so exactly two such entries
        // reach EngineHost.OpenedUrls.
        Run(M("onClick_TelvirixService"), M("onClick_TelvirixPersonal"));
        Assert.Equal(2, EngineHost.OpenedUrls.Count(u => u.StartsWith("http://policy-site.example/policy/")));

        AcceptTerms();
        Assert.False(Shown("TELVIRIX_TermsPopup"));
        // The signed terms are saved, so a restart skips the popup.
        Start();
        Assert.False(Shown("TELVIRIX_TermsPopup"));
    }

    [Fact]
    public void Navigation_ScreensTitlesBackKeyAndExit()
    {
        Start();
        // onChangeBtn 4 shows the chapter screen with the back button but no page title, hiding
        // the title menu; onChangeBtn 1 shows the same screen with its title.
        Run(M("onChangeBtn", 4));
        Assert.True(Shown("ChapterLayer") && Shown("BackBtn"));
        Assert.False(Shown("PageTitleText") || Shown("MenuLayer"));
        // Escape from a screen opened by onChangeBtn 4 goes straight back to the title menu.
        Run("key escape");
        Assert.True(Shown("MenuLayer"));
        Run(M("onChangeBtn", 1));
        Assert.True(Shown("ChapterLayer") && Shown("PageTitleText") && Shown("BackBtn"));
        Assert.False(Shown("MenuLayer"));
        Assert.Equal("Basic", Text("ChapterPageControll/PageText"));
        // 7 is the block skin screen, 9 the shop and 8 the quests, which hides the page title; 5
        // opens the options popup, which escape closes.
        Run(M("onChangeBtn", 7));
        Assert.True(Shown("BlockSetupLayer"));
        Assert.Equal("Block Skin", Text("PageTitleText"));
        Run("key escape");
        Assert.True(Shown("ChapterLayer"));
        Assert.False(Shown("BlockSetupLayer"));
        Run(M("onChangeBtn", 9));
        Assert.True(Shown("ShopLayer"));
        Assert.Equal("Shop", Text("PageTitleText"));
        Run(M("onChangeBtn", 8));
        Assert.True(Shown("QuestLayer"));
        Assert.False(Shown("ShopLayer") || Shown("PageTitleText"));
        Run(M("onChangeBtn", 5));
        Assert.True(Shown("OptionPopup"));
        Run("key escape");
        Assert.False(Shown("OptionPopup"));

        // In play, back closes a clear popup, then the popup, then toggles the pause popup and flag.
        PressChapter(1);
        PressStage(1);
        Assert.True(Shown("IngameLayer") && Shown("IngameUI"));
        // Both popups are opened first; one escape closes only the clear popup and leaves the exit
        // popup for the next escape.
        Run(M("onClick_SetObjectActiveTrue", "IngameUI/ClearPopup1"), M("onClick_SetObjectActiveTrue", "ExitPopup"), "key escape");
        Assert.False(Shown("IngameUI/ClearPopup1"));
        Assert.True(Shown("ExitPopup"));
        Run("key escape");
        // With no popup left, each escape flips the pause popup and GameMng's pause flag together.
        Assert.False(Shown("ExitPopup") || Shown("IngameUI/PausePopup"));
        Run("key escape");
        Assert.True(Shown("IngameUI/PausePopup") && GameMng.Instance.m_bIsPause);
        Run("key escape");
        Assert.False(Shown("IngameUI/PausePopup") || GameMng.Instance.m_bIsPause);
        // onIngameExit returns to the stage list, not to the title.
        Run(M("onIngameExit"));
        Assert.True(Shown("LevelLayer"));
        Assert.False(Shown("IngameLayer"));

        // Back pops each screen in turn down to the title, where it opens the exit popup.
        foreach (string screen in new[] { "QuestLayer", "ShopLayer", "ChapterLayer", "MenuLayer" })
        {
            // Each escape goes back one screen, in reverse of the order they were opened: quests,
            // shop, the chapter screen, then the title.
            Run("key escape");
            Assert.True(Shown(screen), screen);
        }
        Assert.False(Shown("ChapterLayer") || Shown("LevelLayer") || Shown("QuestLayer") || Shown("BackBtn"));
        // At the title, escape opens the exit popup as type_a, with exactly one banner of pair 1
        // and 2 and one of pair 3 and 4 showing.
        Run("key escape");
        string banners = "ExitPopup/PopupType/type_a/Button_Telvirix_Banner_";
        Assert.True(Shown("ExitPopup/PopupType/type_a"));
        Assert.False(Shown("ExitPopup/PopupType/type_b") || Shown("ExitPopup/PopupType/type_c"));
        Assert.True(Shown(banners + 1) ^ Shown(banners + 2));
        Assert.True(Shown(banners + 3) ^ Shown(banners + 4));
        Run("key escape");
        Assert.False(Shown("ExitPopup"));
        // MoreGames hides the popup. After it and the second link, OpenedUrls holds two entries,
        // and the URL passed as the argument is the second.
        Run(M("ExitPopupUnActive"));
        Run(M("onClick_MoreGames"));
        Assert.False(Shown("ExitPopup"));
        Run(M("ExitPopupUnActive"), M("onClick_TelvirixMoreGames", "https://games.example/more"));
        Assert.False(Shown("ExitPopup"));
        Assert.Equal(2, EngineHost.OpenedUrls.Count);
        Assert.Equal("https://games.example/more", EngineHost.OpenedUrls[1]);

        Run(M("onClick_SetObjectActiveTrue", "GooglePopup"));
        Assert.True(Shown("GooglePopup"));
        Run(M("onClickSelfActive", "GooglePopup"));
        Assert.False(Shown("GooglePopup"));
        // onClickDiffiBtn 0 moves from the title to the stage list.
        Run(M("onClickDiffiBtn", 0));
        Assert.True(Shown("LevelLayer"));
        Assert.False(Shown("MenuLayer"));
        // GameExit has to reach Application.Quit, whose only effect here is to set
        // EngineHost.QuitRequested.
        Run(M("GameExit"));
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void ChapterSelect_ProgressLocksAndPager()
    {
        StartWithClears(3, 2);
        Run(M("onChangeBtn", 1));
        string chapters = "ChapterLayer/ChapterScrollLayer/LevelContentGroup/";
        // Each chapter has 100 stages: 3 cleared shows 3 / 100 and a progress fill of 0.03,
        // compared to three decimals.
        Assert.Equal("3 / 100", Text(chapters + "Page1/Chapter1/ChapterBtnInfo/ClearText"));
        Assert.Equal(0.03f, Find(chapters + "Page1/Chapter1/ChapterBtnInfo/Progress").GetComponent<Image>().fillAmount, 3);
        Assert.Equal("2 / 100", Text(chapters + "Page1/Chapter2/ChapterBtnInfo/ClearText"));
        Assert.Equal("0 / 100", Text(chapters + "Page1/Chapter3/ChapterBtnInfo/ClearText"));
        Assert.Equal("5", Text("StageStar/StarText"));
        // Chapter 8 sits on the second page and is still locked at 5 clears.
        Assert.True(Shown(chapters + "Page2/Chapter8/ChapterLockInfo"));

        // Pressing it opens the type_c popup with the clears still needed. It opens at 300, so 300
        // - 5 = 295, and the stage list stays hidden.
        PressChapter(8);
        Assert.True(Shown("ExitPopup/PopupType/type_c"));
        Assert.Equal("295", Text("ExitPopup/PopupType/type_c/StarOpenNeedText"));
        Assert.True(Shown("ChapterLayer"));
        Assert.False(Shown("LevelLayer"));
        Run(M("ExitPopupUnActive"));

        // The pager: a swipe left shows the Special page, a swipe right comes back.
        string pager = "ChapterLayer/ChapterScrollLayer";
        // A drag of -100 on x, then half a second, snaps the content one page left to -720 and
        // swaps the arrows and the dots; a drag of +100 brings it back to 0.
        Run("drag " + pager + " -100 0", "wait 0.5");
        Assert.Equal("Special", Text("ChapterPageControll/PageText"));
        Assert.Equal(-720f, Find(chapters.TrimEnd('/')).GetComponent<RectTransform>().anchoredPosition.x);
        Assert.True(Shown("ChapterLayer/PageArrow_Left"));
        Assert.False(Shown("ChapterLayer/PageArrow_Right"));
        Assert.Equal(new[] { false, true }, Dots("ChapterPageControll"));
        Run("drag " + pager + " 100 0", "wait 0.5");
        Assert.Equal("Basic", Text("ChapterPageControll/PageText"));
        Assert.Equal(0f, Find(chapters.TrimEnd('/')).GetComponent<RectTransform>().anchoredPosition.x);
        Assert.Equal(new[] { true, false }, Dots("ChapterPageControll"));
    }

    [Fact]
    public void StageSelect_NumbersLooksSkinBoardAndPager()
    {
        StartWithClears(3);
        PressChapter(1);
        Assert.True(Shown("LevelLayer"));
        Assert.Equal("Rookie", Text("PageTitleText"));
        // Stage numbers run on across pages: 37 shows its number on the BlockOpen face, while 1
        // and 100 show theirs on Open.
        Assert.Equal("1", Text(StagePath(1) + "/Open/Text"));
        Assert.Equal("37", Text(StagePath(37) + "/BlockOpen/Text"));
        Assert.Equal("100", Text(StagePath(100) + "/Open/Text"));
        // With stages 1 to 3 cleared, 3 shows its star and clear marks, 4 is the next to play, and
        // 7 is locked.
        Assert.Equal("on Open Open/StarImg Open/Clear", Look(3));
        Assert.Equal("on Open", Look(4));
        Assert.Equal("off Close/Lock", Look(7));
        // Chapter 1 marks its stages Easy; chapter 2, checked further down, marks them Normal.
        Assert.True(Find(StagePath(4) + "/Open/Easy").activeSelf);
        Assert.False(Find(StagePath(4) + "/Open/Normal").activeSelf);

        // The skin board of page 1: set 1, two blocks earned by stages 1 and 3.
        string board = "LevelLayer/PageBlockSkinboardObj/";
        // Page 1 maps to skin set 1, which holds 2 of 12 blocks: the second is visible and the
        // third is not, and the block faces wear face_02.
        Assert.Equal("Color Block Skin Set", Text(board + "SkinSetNameText"));
        Assert.Equal("2/12", Text(board + "SkinSetNumText"));
        Assert.True(Find(board + "BlockSkinObj/Block2").activeSelf);
        Assert.False(Find(board + "BlockSkinObj/Block3").activeSelf);
        Assert.Equal("face_02", Find(board + "BlockSkinObj/Block1").GetComponent<SkeletonGraphic>().Skeleton.SkinName);
        Assert.Equal(new[] { true, false, false, false, false }, Dots("LevelLayer/PageControl"));

        // A swipe to page 2, still locked: the ??? set name.
        string content = "LevelLayer/StageScrollLayer/LevelContentGroup";
        // Page 2 maps to set 2, still locked, so its name is hidden and it counts 0/12.
        Run("drag LevelLayer/StageScrollLayer -100 0", "wait 0.5");
        Assert.Equal(-720f, Find(content).GetComponent<RectTransform>().anchoredPosition.x);
        Assert.Equal(new[] { false, true, false, false, false }, Dots("LevelLayer/PageControl"));
        Assert.Equal("??? Block Set", Text(board + "SkinSetNameText"));
        Assert.Equal("0/12", Text(board + "SkinSetNumText"));

        // Choosing a chapter again starts at its first page, in its colour.
        Run("key escape");
        // Choosing chapter 2 resets the pager to page 1 and shows its title, set name and Normal
        // marks; its stage 4 is locked, since nothing is cleared there.
        PressChapter(2);
        Assert.Equal("Intermediate", Text("PageTitleText"));
        Assert.Equal(0f, Find(content).GetComponent<RectTransform>().anchoredPosition.x);
        Assert.Equal(new[] { true, false, false, false, false }, Dots("LevelLayer/PageControl"));
        Assert.Equal("Mosaic Block Skin Set", Text(board + "SkinSetNameText"));
        Assert.Equal("off Close/Lock", Look(4));
        Assert.True(Find(StagePath(1) + "/Open/Normal").activeSelf);
        Assert.False(Find(StagePath(1) + "/Open/Easy").activeSelf);
    }

    [Fact]
    public void BlockSkins_OpenByClearsChooseAFullSetAndWearIt()
    {
        // 20 clears in chapter 1 earn all 12 blocks of set 1, which shows on Skin2; Skin1 is the
        // default skin and holds the toggle.
        StartWithClears(20);
        Run(M("onChangeBtn", 7));
        string skins = "BlockSetupLayer/SkinContent/";
        Assert.Equal("Monster Block Skin Set", Text(skins + "Skin1/BlockSkinNameText"));
        Assert.Equal("Color Block Skin Set", Text(skins + "Skin2/BlockSkinNameText"));
        Assert.Equal(12, GameMng.Instance.GetChildActiveCnt(Find(skins + "Skin2/Open/BlockObj").transform));
        Assert.Equal("face_02", Find(skins + "Skin2/Open/BlockObj/Block12").GetComponent<SkeletonGraphic>().Skeleton.SkinName);
        Assert.Equal("??? Block Set", Text(skins + "Skin3/BlockSkinNameText"));
        Assert.True(Find(skins + "Skin3/Close").activeSelf);
        Assert.False(Find(skins + "Skin3/Open").activeSelf);
        Assert.True(Find(skins + "Skin1/Toggle").GetComponent<Toggle>().isOn);

        string setup = "call BlockSetupMng BlockSetupMng ";
        // The three-step choice on a set still closed, here Skin3, opens CustomPopup and leaves
        // BlockSkinNum at 0.
        Run(setup + "onClickBlockSkin1 " + skins + "Skin3/Open/BlockObj; " + setup + "onClickBlockSkin2 " + skins + "Skin3/Toggle; " + setup + "onClickBlockSkin3 3");
        Assert.True(Shown("BlockSetupLayer/CustomPopup"));
        Assert.Equal(0, PlayerPrefs.GetInt("BlockSkinNum"));
        // The same steps on Skin2 turn its toggle on and Skin1's off through their shared group,
        // and save BlockSkinNum as 2.
        Run(setup + "onClickBlockSkin1 " + skins + "Skin2/Open/BlockObj; " + setup + "onClickBlockSkin2 " + skins + "Skin2/Toggle; " + setup + "onClickBlockSkin3 2");
        Assert.True(Find(skins + "Skin2/Toggle").GetComponent<Toggle>().isOn);
        Assert.False(Find(skins + "Skin1/Toggle").GetComponent<Toggle>().isOn);
        Assert.Equal(2, PlayerPrefs.GetInt("BlockSkinNum"));

        // nextSkin and prevSkin step the preview block between face_02 and face_01.
        Run(setup + "nextSkin");
        Assert.Equal("face_02", Find("BlockSetupLayer/SetupBlock/Block4").GetComponent<SkeletonAnimation>().skeleton.SkinName);
        Run(setup + "prevSkin");
        Assert.Equal("face_01", Find("BlockSetupLayer/SetupBlock/Block4").GetComponent<SkeletonAnimation>().skeleton.SkinName);

        // After a restart the choice is marked and the pieces of a stage wear it.
        Start();
        Run(M("onChangeBtn", 7));
        Assert.True(Find(skins + "Skin2/Toggle").GetComponent<Toggle>().isOn);
        Run("key escape");
        PressChapter(1);
        PressStage(1);
        List<SkeletonAnimation> pieces = Under<SkeletonAnimation>(Find("BlockMng").transform);
        Assert.NotEmpty(pieces);
        Assert.All(pieces, p => Assert.Equal("face_02", p.skeleton.SkinName));
    }

    [Fact]
    public void Options_ShowSaveAndApplyTheSoundSettings()
    {
        Start();
        // Opening options starts the background music and plays the popup sound, and both are
        // recorded in EngineHost.SoundsPlayed.
        AudioSource audio = Find("SoundMng").GetComponent<AudioSource>();
        Run(M("onChangeBtn", 5));
        Assert.True(audio.isPlaying);
        Assert.Equal(new[] { "bgm", "popup" }, EngineHost.SoundsPlayed);
        string option = "OptionPopup/Option/Option";
        Assert.True(Shown(option + "BgSoundOnBtn") && Shown(option + "EffectSoundOnBtn"));
        Assert.False(Shown(option + "BgSoundOffBtn") || Shown(option + "EffectSoundOffBtn"));

        // Turning both sounds off stops the music, swaps both buttons to their off faces and saves
        // 1 in IsBgmSound and IsEffectSound, so 1 means off.
        Run(M("onClickOptionBgSound"), M("onClickOptionEffectSound"));
        Assert.False(audio.isPlaying);
        Assert.True(Shown(option + "BgSoundOffBtn") && Shown(option + "EffectSoundOffBtn"));
        Assert.Equal(1, PlayerPrefs.GetInt("IsBgmSound"));
        Assert.Equal(1, PlayerPrefs.GetInt("IsEffectSound"));
        // While music is off, a PlayerBGM call starts nothing; with effects off, closing options
        // and changing screen record no sound.
        Run("call SoundMng SoundMngSct PlayerBGM 0 true", M("onClickOptionExit"), M("onChangeBtn", 1));
        Assert.False(audio.isPlaying);
        Assert.Equal(new[] { "bgm", "popup" }, EngineHost.SoundsPlayed);

        // The settings survive a restart: options open in silence, and turning effects back on
        // plays the button sound and saves 0.
        Start();
        Run(M("onChangeBtn", 5));
        Assert.Empty(EngineHost.SoundsPlayed);
        Assert.True(Shown(option + "BgSoundOffBtn") && Shown(option + "EffectSoundOffBtn"));
        Assert.False(Shown(option + "BgSoundOnBtn") || Shown(option + "EffectSoundOnBtn"));
        Run(M("onClickOptionEffectSound"), M("onClickOptionExit"));
        Assert.Equal(new[] { "button" }, EngineHost.SoundsPlayed);
        Assert.Equal(0, PlayerPrefs.GetInt("IsEffectSound"));
    }

    [Fact]
    public void Quests_OneCellARowOfQuestData()
    {
        Start();
        // Blank lines are dropped and the first line is the header, so rows is the number of
        // quests.
        string[] lines = File.ReadAllLines(Path.Combine(DataPath, "Resources", "QuestData.csv")).Where(l => l.Trim().Length > 0).ToArray();
        int rows = lines.Length - 1;
        Assert.True(rows > 0);
        string[] header = lines[0].Split(','), first = lines[1].Split(',');
        // The first data row lands in LstQuestdata[0], keyed by header names: its first column as
        // an int and its second as text.
        Assert.Equal(first[1], QuestDataMng.Instance.LstQuestdata[0][header[1]]);
        Assert.Equal(int.Parse(first[0]), QuestDataMng.Instance.LstQuestdata[0][header[0]]);
        Run(M("onChangeBtn", 8));
        Assert.True(Shown("QuestLayer"));
        // One cell per row, each active.
        Assert.Equal(rows, Find("QuestLayer/QuestContent").transform.childCount);
        Assert.All(Find("QuestLayer/QuestContent").transform.Cast<Transform>(), c => Assert.True(c.gameObject.activeInHierarchy));
        // The list runs down, 300 a row.
        Assert.Equal(Enumerable.Range(0, rows).Select(i => 400f - 300f * i),
            Find("QuestLayer/QuestContent").transform.Cast<Transform>().Select(c => c.localPosition.y));
    }

    [Fact]
    public void SmallBehaviours_FadeTabBlinkSortingColTestHintAnimation()
    {
        Start();
        // SortingLayer sets the renderer's layer and order when it wakes.
        SpriteRenderer background = Find("Background").GetComponent<SpriteRenderer>();
        Assert.Equal("Background", background.sortingLayerName);
        Assert.Equal(-10, background.sortingOrder);

        // The tab: the buttons fade in and slide down 0.5; a second press fades them out,
        // disables them and shows the in-house ad.
        Transform regame = Find("MenuLayer/TabLayer/RegameBtn").transform;
        // The starting y, to measure the slide against.
        float y = regame.position.y;
        // 0.6 s covers the fade in: both alphas reach 1 and the button ends between 0.5 and 0.6
        // below its start.
        Run("call MenuLayer/TabBtn TabBtnController onClickTapBtn", "wait 0.6");
        Assert.True(Shown("MenuLayer/TabLayer"));
        Assert.Equal(1f, regame.GetComponent<Image>().color.a);
        Assert.Equal(1f, regame.Find("Text").GetComponent<Text>().color.a);
        Assert.InRange(regame.position.y, y - 0.6f, y - 0.5f);
        // 0.2 s into the second press the fade is part way; by 0.6 s the image and button are
        // disabled, the button is back near its start, and the in-house interstitial has shown,
        // Distinct allowing it more than once.
        Run("call MenuLayer/TabBtn TabBtnController onClickTapBtn", "wait 0.2");
        Assert.InRange(regame.GetComponent<Image>().color.a, 0.01f, 0.99f);
        Run("wait 0.4");
        Assert.False(regame.GetComponent<Image>().enabled || regame.GetComponent<Button>().enabled);
        Assert.InRange(regame.position.y, y - 0.1f, y + 0.1f);
        Assert.Equal(new[] { "YOUR_INHOUSE_INTERSTITIAL_AD_UNIT_ID" }, InterstitialAd.Shown.Distinct());

        // BlinkObject flashes the pager arrow every 0.5 s.
        Run(M("onChangeBtn", 1));
        GameObject blink = Find("ChapterLayer/PageArrow_Right/Blink");
        // Two half-second waits flip the blink twice, back to where it began.
        bool before = blink.activeSelf;
        Run("wait 0.5");
        Assert.NotEqual(before, blink.activeSelf);
        Run("wait 0.5");
        Assert.Equal(before, blink.activeSelf);

        // ViewController: a wider view pads the chapter page to the centre.
        ((RectTransform)Find("ChapterLayer/ChapterScrollLayer").transform).sizeDelta = new Vector2(1080f, 900f);
        Run("wait 0.1");
        Assert.Equal(180, Find("ChapterLayer/ChapterScrollLayer/LevelContentGroup").GetComponent<GridLayoutGroup>().padding.left);

        // Back at the title, "Touch the Screen" blinks again.
        Run("key escape", "wait 0.1");
        // Back at the title, the text is empty 0.1 s after escape and reads again after a further
        // 0.5 s.
        Assert.Equal("", Text("MenuLayer/TouchText"));
        Run("wait 0.5");
        Assert.Equal("Touch the Screen", Text("MenuLayer/TouchText"));

        // ColTest swaps the sprite of the blocks below the other collider's parent.
        Run("call ColTest ColTest OnTriggerEnter2D ColTest/Block2");
        Assert.Equal("col_hit", Find("ColTest/Block1").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("col_idle", Find("ColTest/Block2").GetComponent<SpriteRenderer>().sprite.name);

        // HintAniSct hides the hint animation when its state ends.
        PressChapter(1);
        PressStage(1);
        // The hint animation is still shown after 1 s and is gone by 2.1 s, once its state has
        // ended.
        Run(M("onClick_SetObjectActiveTrue", "IngameUI/ApxGetAHintAni"), "wait 1");
        Assert.True(Shown("IngameUI/ApxGetAHintAni"));
        Run("wait 1.1");
        Assert.False(Shown("IngameUI/ApxGetAHintAni"));
    }

    // Rules

    [Theory]
    [InlineData(7, 500, "type_b")]
    [InlineData(10, 500, "type_b")]
    [InlineData(11, 500, "type_b")]
    [InlineData(8, 299, "type_c 1")]
    [InlineData(8, 300, "open Double")]
    [InlineData(9, 399, "type_c 1")]
    [InlineData(9, 400, "open Fake")]
    [InlineData(12, 499, "type_c 1")]
    [InlineData(12, 500, "open Unseen")]
    public void ChapterLocks_OpenAtTheirClearCounts(int chapter, int clears, string expected)
    {
        // Splits the total into chapters of up to 100 clears each: 299 gives 100, 100, 99, and 500
        // gives five chapters of 100.
        var perChapter = new List<int>();
        for (int left = clears; left > 0; left -= 100) perChapter.Add(Math.Min(left, 100));
        StartWithClears(perChapter.ToArray());
        Run(M("onChangeBtn", 1));
        // Chapters 1 to 7 sit on page 1, the rest on page 2.
        string button = "ChapterLayer/ChapterScrollLayer/LevelContentGroup/Page" + (chapter <= 7 ? 1 : 2) + "/Chapter" + chapter;
        // An open chapter is pressable with its lock info hidden; a locked one is the reverse.
        Assert.Equal(expected.StartsWith("open"), Find(button).GetComponent<Button>().interactable);
        Assert.Equal(expected.StartsWith("open"), !Find(button + "/ChapterLockInfo").activeSelf);

        PressChapter(chapter);
        string popup = "ExitPopup/PopupType/";
        // Names what the press showed: the stage list with its title, the type_b popup, or the
        // type_c popup with the clears it still asks for. For example, 299 clears give type_c 1
        // for chapter 8, while chapters 7, 10 and 11 give type_b even at 500.
        string shown = Shown("LevelLayer") ? "open " + Text("PageTitleText")
            : Shown(popup + "type_b") ? "type_b"
            : Shown(popup + "type_c") ? "type_c " + Text(popup + "type_c/StarOpenNeedText") : "nothing";
        Assert.Equal(expected, shown);
    }

    [Theory]
    [InlineData("", 1, "on Open")]
    [InlineData("1", 1, "on Open Open/StarImg Open/Clear")]
    [InlineData("1-2", 3, "on BlockOpen BlockOpen/Back2")]
    [InlineData("1-4", 5, "on BlockOpen BlockOpen/Back2")]
    [InlineData("1-5", 6, "on BlockOpen BlockOpen/Back2")]
    [InlineData("1-8", 9, "on BlockOpen BlockOpen/Back2")]
    [InlineData("1-9", 10, "on BlockOpen BlockOpen/Hint")]
    [InlineData("1-11", 12, "on Open")]
    [InlineData("1-19", 20, "on BlockOpen BlockOpen/Back2")]
    [InlineData("1-28", 29, "on BlockOpen BlockOpen/Back2")]
    [InlineData("1-29", 30, "on BlockOpen BlockOpen/Hint")]
    [InlineData("1-2,4", 3, "on BlockOpen BlockOpen/Back2")]
    [InlineData("1-2,4", 4, "on Open Open/StarImg Open/Clear")]
    [InlineData("1-3", 5, "off BlockClose")]
    [InlineData("1-3", 6, "off BlockClose")]
    [InlineData("1-3", 9, "off BlockClose")]
    [InlineData("1-3", 10, "off Close/Hint")]
    [InlineData("1-3", 11, "off BlockClose")]
    [InlineData("1-3", 12, "off Close/Lock")]
    [InlineData("1-3", 19, "off Close/Lock")]
    [InlineData("1-3", 20, "off BlockClose")]
    [InlineData("1-3", 29, "off BlockClose")]
    [InlineData("1-3", 30, "off Close/Hint")]
    [InlineData("1-98", 100, "off BlockClose")]
    [InlineData("1-99", 100, "on Open")]
    [InlineData("1-100", 100, "on Open Open/StarImg Open/Clear")]
    public void StageButtons_LookClearedCurrentOrLocked(string cleared, int stage, string look)
    {
        // cleared: the cleared stages of chapter 1, as ranges "a-b" or single stages, comma separated.
        Start();
        // RemoveEmptyEntries makes an empty string clear nothing. A single number s splits into
        // one end, so the loop runs from s to s; "1-2,4" marks stages 1, 2 and 4.
        foreach (string part in cleared.Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] ends = part.Split('-');
            for (int s = int.Parse(ends[0]); s <= int.Parse(ends[ends.Length - 1]); s++) PlayerPrefs.SetInt("UserChapterKey1UserStageKey" + s, 1);
        }
        PlayerPrefs.Save();
        // Restarts so the game reads the keys just saved.
        Start();
        PressChapter(1);
        // In the table, the stage right after the last cleared one is on and a later stage is off,
        // and which face shows depends on the stage number: 10 and 30 show Hint, for example.
        Assert.Equal(look, Look(stage));
    }

    [Theory]
    [InlineData(new[] { 1 }, 1, 1)]
    [InlineData(new[] { 2 }, 1, 1)]
    [InlineData(new[] { 3 }, 1, 2)]
    [InlineData(new[] { 20 }, 1, 12)]
    [InlineData(new[] { 21 }, 1, 12)]
    [InlineData(new[] { 21 }, 2, 1)]
    [InlineData(new[] { 45 }, 3, 3)]
    [InlineData(new[] { 0, 1 }, 6, 1)]
    [InlineData(new[] { 20, 3 }, 6, 2)]
    public void SkinGrants_SavedClearsEarnTheirBlocksAtLoad(int[] clears, int set, int blocks)
    {
        StartWithClears(clears);
        // The saved keys and UserMng must agree: with 21 clears set 1 holds 12 blocks and set 2
        // holds one, and one clear in chapter 2 gives set 6 its first.
        Assert.Equal(blocks, SavedSkinBlocks(set));
        Assert.Equal(blocks, Enumerable.Range(0, 12).Count(b => UserMng.Instance.GetIsRetentiveBlockSkin(set, b)));
    }

    [Theory]
    [InlineData(0, 0)]
    [InlineData(1, 1)]
    [InlineData(2, 1)]
    [InlineData(3, 2)]
    [InlineData(4, 2)]
    [InlineData(5, 3)]
    [InlineData(6, 4)]
    [InlineData(7, 4)]
    [InlineData(8, 5)]
    [InlineData(9, 6)]
    [InlineData(10, 6)]
    [InlineData(11, 7)]
    [InlineData(12, 7)]
    [InlineData(13, 8)]
    [InlineData(14, 8)]
    [InlineData(15, 9)]
    [InlineData(16, 10)]
    [InlineData(17, 10)]
    [InlineData(18, 11)]
    [InlineData(19, 11)]
    [InlineData(20, 12)]
    [InlineData(21, 13)]
    [InlineData(45, 27)]
    [InlineData(100, 60)]
    public void SkinBlocksEarned_TwelveEveryTwentyStages(int stage, int blocks)
    {
        // Twelve blocks every twenty stages, counted over the whole run: 21 gives 12 + 1 = 13, 45
        // gives 24 for forty stages plus 3 for the next five, and 100 gives 5 × 12 = 60.
        Assert.Equal(blocks, GameMng.Instance.GetClearStageNumByBlockSkinCnt(stage));
    }

    [Theory]
    [InlineData(0, 1, 1)]
    [InlineData(0, 20, 1)]
    [InlineData(0, 21, 2)]
    [InlineData(0, 100, 5)]
    [InlineData(1, 1, 6)]
    [InlineData(11, 100, 60)]
    public void SkinSetNum_FiveSetsAChapter(int chapterFrom0, int stage, int set)
    {
        // The cases fit chapterFrom0 × 5 + (stage - 1) / 20 + 1: (0, 21) gives 2, (1, 1) gives 6,
        // and (11, 100) gives 55 + 4 + 1 = 60.
        Assert.Equal(set, GameMng.Instance.GetBlockSkinSetNum(chapterFrom0, stage));
    }

    [Theory]
    [InlineData(0.7f, 720, 1280, 0.5f)]
    [InlineData(0.65f, 1080, 1920, 0.5f)]
    [InlineData(0.64f, 720, 1280, 0.55f)]
    [InlineData(0.55f, 1080, 1920, 0.9f)]
    [InlineData(0.54f, 720, 1280, 0.65f)]
    [InlineData(0.5f, 1080, 1920, 0.85f)]
    [InlineData(0.5f, 1080, 1280, 0.65f)]
    [InlineData(0.5f, 720, 1920, 0.65f)]
    [InlineData(0.49f, 720, 1280, 0.66f)]
    [InlineData(0.45f, 1080, 1920, 0.9f)]
    [InlineData(0.44f, 720, 1280, 0.75f)]
    [InlineData(0.4f, 1080, 1920, 0.9f)]
    [InlineData(0.39f, 720, 1280, 0.72f)]
    [InlineData(0.35f, 1080, 1920, 0.95f)]
    [InlineData(0.34f, 720, 1280, 0.7f)]
    [InlineData(0.3f, 1080, 1920, 0.9f)]
    [InlineData(0.29f, 1080, 1920, 0.36f)]
    [InlineData(0.25f, 720, 1280, 0.36f)]
    [InlineData(0.24f, 1080, 1920, 0f)]
    public void DeployGridLift_ByCellSizeBandAndScreen(float cellSize, int width, int height, float lift)
    {
        // The screen size is set before the call because the lift depends on both the cell size
        // band and the screen: at 0.5, 1080 by 1920 gives 0.85 but 1080 by 1280 gives 0.65, and at
        // 0.24 the lift is 0.
        EngineHost.ScreenWidth = width;
        EngineHost.ScreenHeight = height;
        Assert.Equal(lift, GameMng.Instance.GetDeployGridScaleByAdViewPosy(cellSize));
    }
}

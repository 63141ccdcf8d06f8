using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in and the game's singletons are global: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scene on temporary copies of the Assets data (src/Resources) and of the
/// PlayerPrefs folder, and drives it with the example's commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string Root = Path.Combine(Path.GetTempPath(), "blockpuzzle-test-" + Guid.NewGuid().ToString("N"));
    protected string DataPath { get { return Path.Combine(Root, "Assets"); } }
    protected string PrefsPath { get { return Path.Combine(Root, "prefs"); } }

    protected GameTest()
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Assembly-CSharp.csproj"))) dir = Path.GetDirectoryName(dir);
        CopyDir(Path.Combine(dir, "src", "Resources"), Path.Combine(DataPath, "Resources"));
        Directory.CreateDirectory(PrefsPath);
    }

    static void CopyDir(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
        foreach (string d in Directory.GetDirectories(from)) CopyDir(d, Path.Combine(to, Path.GetFileName(d)));
    }

    /// <summary>A (re)start of the game on this test's data and PlayerPrefs.</summary>
    protected void Start() { Scene.Load(DataPath, PrefsPath); }

    /// <summary>Runs the example's commands, one a line; returns what they print.</summary>
    protected string Run(params string[] lines)
    {
        string output = "";
        foreach (string line in lines) output += Host.Run(line);
        return output;
    }

    /// <summary>A call on MainUIMng, as the buttons make it.</summary>
    protected static string M(string method, object arg = null)
    {
        return "call MainUIMngObj MainUIMng " + method + (arg == null ? "" : " " + arg);
    }

    protected void PressChapter(int n)
    {
        Run(M("onClickSetChapterNum", n) + "; " + M("onChangeBtn", 3) + "; " + M("onClickChapterBtn", n));
    }

    protected void PressStage(int i)
    {
        Run(M("onChangeBtn", 2) + "; " + M("onClickStageBtn", i));
    }

    /// <summary>Terms accepted, as the player does at the first start.</summary>
    protected void AcceptTerms()
    {
        Run("set TELVIRIX_TermsPopup/Base/Toggle_1 Toggle isOn true", "set TELVIRIX_TermsPopup/Base/Toggle_2 Toggle isOn true", M("onClickTermsOkBtn"));
    }

    protected static GameObject Find(string path) { return Host.Find(path); }

    public void Dispose()
    {
        EngineHost.Reset();
        try { Directory.Delete(Root, true); } catch (IOException) { }
    }
}

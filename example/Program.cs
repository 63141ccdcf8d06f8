// The host program: starts the game (Scene.Load) and plays the commands read from standard input,
// one a line, printing what the screen would show. The player log (Debug.Log) goes to standard error.
//
//   dotnet run --project example [--data <Assets dir>] [--persistent <PlayerPrefs dir>]
//
//   call <path> <Component> <method> [args...]   a button's onClick / a plugin's UnitySendMessage, then one frame;
//                                                prints "= <result>" for a method that returns one
//   set <path> <Component> <member> <value>      the inspector: a field or property
//   touch down|move|up <x> <y>                   the finger, in screen pixels; one frame
//   drag <path> <dx> <dy>                        a swipe on that object's drag handlers; one frame
//   key escape                                   the back key; one frame
//   wait <seconds>                               runs frames
//   show [path]                                  the active objects under path (all roots when none), then the host's part
//   quit
//
// Commands joined by ';' on one line are one event: all their calls run before the frame, as a button's listeners do.
// A path is the names from a root down joined by '/', inactive objects included; "-" names no object but the class's
// static Instance or static members (`call - DataInOutMng TargetChapterDataSave 1`, `set - EngineHost SystemLanguage
// Korean`). Arguments are ints, floats, bools, enum names, strings, or paths for GameObject and component parameters.
//
// Pressing chapter button n, then stage button i (one line each):
//   call MainUIMngObj MainUIMng onClickSetChapterNum n; call MainUIMngObj MainUIMng onChangeBtn 3; call MainUIMngObj MainUIMng onClickChapterBtn n
//   call MainUIMngObj MainUIMng onChangeBtn 2; call MainUIMngObj MainUIMng onClickStageBtn i
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using GoogleMobileAds.Api;
using GooglePlayGames;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = null, persistent = null;
        for (int i = 0; i < args.Length; i += 2)
        {
            if (i + 1 < args.Length && args[i] == "--data") data = args[i + 1];
            else if (i + 1 < args.Length && args[i] == "--persistent") persistent = args[i + 1];
            else { Console.Error.WriteLine("usage: example [--data <dir>] [--persistent <dir>]"); return 2; }
        }
        Scene.Load(data, persistent);
        string line;
        while (!Host.Ended && (line = Console.ReadLine()) != null)
        {
            string output = Host.Run(line);
            if (output.Length > 0) Console.Write(output);
        }
        if (EngineHost.QuitRequested) Console.WriteLine("quit");
        return 0;
    }
}

/// <summary>The command interpreter of the host program, for the program and for tests.</summary>
public static class Host
{
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static bool s_quit;
    static int s_soundsShown, s_urlsShown;

    // A new run of the game: nothing shown or quit yet (Scene.Load).
    internal static void Reset() { s_quit = false; s_soundsShown = s_urlsShown = 0; }

    /// <summary>True once `quit` was read or the game called Application.Quit.</summary>
    public static bool Ended { get { return s_quit || EngineHost.QuitRequested; } }

    /// <summary>
    /// Runs one command line; returns what it prints (the screen for `show`, errors), "" otherwise.
    /// Commands joined by ';' are one input event: their calls run in one frame, as the listeners of
    /// one button press do.
    /// </summary>
    public static string Run(string line)
    {
        if (line.TrimStart().StartsWith("#")) return "";
        var sb = new StringBuilder();
        bool frame = false;
        foreach (string part in line.Split(';'))
            sb.Append(Exec(part.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries), ref frame));
        if (frame) EngineHost.Frame();
        return sb.ToString();
    }

    static string Exec(string[] w, ref bool frame)
    {
        if (w.Length == 0) return "";
        try
        {
            switch (w[0])
            {
                case "call": frame = true; return Result(Call(w));
                case "set": Set(w); return "";
                case "touch": EngineHost.Touch(Phase(w[1]), F(w[2]), F(w[3])); return "";
                case "drag": frame = true; Drag(w); return "";
                case "key": EngineHost.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); return "";
                case "wait": EngineHost.Run(F(w[1])); return "";
                case "show": return Show(w.Length > 1 ? w[1] : null);
                case "quit": s_quit = true; return "";
                default: return "error: unknown command " + w[0] + "\n";
            }
        }
        catch (TargetInvocationException e)
        {
            // A script's exception: Unity logs it and the game goes on.
            Debug.LogError(e.InnerException);
            return "";
        }
        catch (Exception e)
        {
            return "error: " + e.Message + "\n";
        }
    }

    class HostException : Exception { public HostException(string m) : base(m) { } }

    static string Result(object r)
    {
        if (r == null) return "";
        if (r is System.Collections.IEnumerable list && !(r is string))
            r = "[" + string.Join(", ", list.Cast<object>()) + "]";
        return "= " + System.Convert.ToString(r, Inv) + "\n";
    }

    static float F(string s) { return float.Parse(s, Inv); }

    static int Phase(string s)
    {
        int phase = Array.IndexOf(new[] { "down", "move", "up" }, s);
        if (phase < 0) throw new HostException("touch down|move|up, not " + s);
        return phase;
    }

    /// <summary>The object at a path of names from a root down, inactive ones included; null if none.</summary>
    public static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        foreach (GameObject root in EngineHost.Roots)
        {
            if (root.name != names[0]) continue;
            Transform t = root.transform;
            for (int i = 1; i < names.Length && t != null; i++) t = t.Find(names[i]);
            if (t != null) return t.gameObject;
        }
        return null;
    }

    static GameObject ObjectAt(string path)
    {
        GameObject go = Find(path);
        if (go == null) throw new HostException("no object " + path);
        return go;
    }

    // The component of that type name (or a base type's name) on the object; for path "-", the class's
    // static Instance, or the class itself (static members) when it has none.
    static object Target(string path, string type, out Type t)
    {
        if (path == "-")
        {
            t = typeof(MainUIMng).Assembly.GetTypes().FirstOrDefault(x => x.Name == type);
            if (t == null) throw new HostException("no class " + type);
            PropertyInfo p = t.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public);
            return p != null ? p.GetValue(null) : null;
        }
        foreach (Component c in ObjectAt(path).GetComponents<Component>())
            for (t = c.GetType(); t != null; t = t.BaseType)
                if (t.Name == type) { t = c.GetType(); return c; }
        throw new HostException("no " + type + " on " + path);
    }

    static object Call(string[] w)
    {
        object target = Target(w[1], w[2], out Type type);
        string[] args = w.Skip(4).ToArray();
        MethodInfo method = null;
        for (Type t = type; t != null && method == null; t = t.BaseType)
            method = t.GetMethods(Members | BindingFlags.DeclaredOnly)
                .FirstOrDefault(m => m.Name == w[3] && m.GetParameters().Length == args.Length);
        if (method == null) throw new HostException("no method " + w[3] + " with " + args.Length + " argument(s) on " + w[2]);
        ParameterInfo[] ps = method.GetParameters();
        return method.Invoke(target, ps.Select((p, i) => Parse(args[i], p.ParameterType)).ToArray());
    }

    static void Set(string[] w)
    {
        object target = Target(w[1], w[2], out Type type);
        string value = string.Join(" ", w.Skip(4));
        for (Type t = type; t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(w[3], Members | BindingFlags.DeclaredOnly);
            if (f != null) { f.SetValue(target, Parse(value, f.FieldType)); return; }
            PropertyInfo p = t.GetProperty(w[3], Members | BindingFlags.DeclaredOnly);
            if (p != null && p.CanWrite) { p.SetValue(target, Parse(value, p.PropertyType)); return; }
        }
        throw new HostException("no member " + w[3] + " on " + w[2]);
    }

    static object Parse(string s, Type type)
    {
        if (type == typeof(string)) return s;
        if (type == typeof(GameObject)) return ObjectAt(s);
        if (typeof(Component).IsAssignableFrom(type))
        {
            Component c = ObjectAt(s).GetComponent(type);
            if (c == null) throw new HostException("no " + type.Name + " on " + s);
            return c;
        }
        if (type.IsEnum) return Enum.Parse(type, s, true);
        if (type == typeof(Vector2)) { string[] xy = s.Split(','); return new Vector2(F(xy[0]), F(xy[1])); }
        return System.Convert.ChangeType(s, type, Inv);
    }

    // What the EventSystem sends for a swipe: begin, then end, with the same delta.
    static void Drag(string[] w)
    {
        GameObject go = ObjectAt(w[1]);
        var e = new PointerEventData(null) { delta = new Vector2(F(w[2]), F(w[3])) };
        foreach (IBeginDragHandler h in go.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(e);
        foreach (IEndDragHandler h in go.GetComponents<IEndDragHandler>()) h.OnEndDrag(e);
    }

    /// <summary>
    /// One line an active object: path, text, sprite alpha, Spine skin and animation, toggle and button
    /// state, and for board cells and pieces the screen position and cell; then the host's part.
    /// </summary>
    static string Show(string path)
    {
        var sb = new StringBuilder();
        if (path != null)
        {
            GameObject go = ObjectAt(path);
            if (go.activeInHierarchy) Describe(go, path, sb);
        }
        else
            foreach (GameObject root in EngineHost.Roots)
                if (root.activeSelf) Describe(root, root.name, sb);

        BannerView banner = BannerView.Last;
        sb.Append("banner: ").Append(banner != null && banner.IsShowing ? "shown" : "hidden").Append('\n');
        sb.Append("interstitials: ").Append(InterstitialAd.Shown.Count);
        if (InterstitialAd.Shown.Count > 0) sb.Append(" (").Append(string.Join(", ", InterstitialAd.Shown)).Append(')');
        sb.Append('\n');
        sb.Append("videos: ").Append(Vungle.PlayCount).Append('\n');
        sb.Append("urls: ").Append(string.Join(" ", EngineHost.OpenedUrls.Skip(s_urlsShown))).Append('\n');
        sb.Append("sounds: ").Append(string.Join(" ", EngineHost.SoundsPlayed.Skip(s_soundsShown))).Append('\n');
        s_urlsShown = EngineHost.OpenedUrls.Count;
        s_soundsShown = EngineHost.SoundsPlayed.Count;
        sb.Append("plugin: ").Append(string.Join(" ", com.example.mylibrary.UnityBinder.Calls)).Append('\n');
        var games = Social.Active as PlayGamesPlatform;
        sb.Append("google: ").Append(games != null && games.localUser.authenticated ? "signed in" : "signed out");
        if (games != null && games.Reported.Count > 0) sb.Append("; ").Append(string.Join("; ", games.Reported));
        sb.Append('\n');
        if (EngineHost.QuitRequested) sb.Append("quit\n");
        return sb.ToString();
    }

    static void Describe(GameObject go, string path, StringBuilder sb)
    {
        sb.Append(path);
        Text text = go.GetComponent<Text>();
        if (text != null) sb.Append(" text=\"").Append(text.text).Append('"');
        SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
        if (sr != null)
        {
            sb.Append(" sprite=").Append(sr.sprite != null ? sr.sprite.name : "none").Append(" a=").Append(N(sr.color.a));
            if (sr.sortingLayerName != "Default") sb.Append(" layer=").Append(sr.sortingLayerName).Append(':').Append(sr.sortingOrder);
        }
        Image image = go.GetComponent<Image>();
        if (image != null)
        {
            sb.Append(" a=").Append(N(image.color.a));
            if (image.fillAmount < 1f) sb.Append(" fill=").Append(N(image.fillAmount));
            if (!image.enabled) sb.Append(" hidden");
            if (image.sprite != null) sb.Append(" sprite=").Append(image.sprite.name).Append(' ')
              .Append(image.sprite.rect.width).Append('x').Append(image.sprite.rect.height);
        }
        SkeletonAnimation spine = go.GetComponent<SkeletonAnimation>();
        if (spine != null)
            sb.Append(" skin=").Append(spine.skeleton.SkinName).Append(" anim=").Append(spine.AnimationName)
              .Append(" a=").Append(N(spine.skeleton.Color.a));
        SkeletonGraphic graphic = go.GetComponent<SkeletonGraphic>();
        if (graphic != null) sb.Append(" skin=").Append(graphic.Skeleton.SkinName).Append(" anim=").Append(graphic.AnimationState.Current);
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle != null) sb.Append(toggle.isOn ? " on" : " off");
        Button button = go.GetComponent<Button>();
        if (button != null && (!button.interactable || !button.enabled)) sb.Append(" disabled");
        BlockInfo info = go.GetComponent<BlockInfo>();
        if (info != null && (sr != null || spine != null))
        {
            Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
            sb.Append(" @").Append(Math.Round(p.x)).Append(',').Append(Math.Round(p.y))
              .Append(" cell=").Append(info.nBlockCellX).Append(',').Append(info.nBlockCellY);
            if (info.nBlockGroupNum != -1) sb.Append(" group=").Append(info.nBlockGroupNum);
            if (info.bIsChecked) sb.Append(" checked");
        }
        sb.Append('\n');
        foreach (Transform child in go.transform)
            if (child.gameObject.activeSelf) Describe(child.gameObject, path + "/" + child.name, sb);
    }

    static string N(float f) { return f.ToString("0.##", Inv); }

}

// Stand-in for the Unity engine (UnityEngine): Application, Debug, PlayerPrefs (a file under
// persistentDataPath), Resources (TextAssets from dataPath/Resources), attributes, enums and
// UnityEngine.SceneManagement.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        public static string dataPath { get { return EngineHost.DataPath; } }
        public static string persistentDataPath { get { return EngineHost.PersistentDataPath; } }
        /// <summary>
        /// Always reports LinuxPlayer, whatever the machine, where Unity gives the platform the
        /// player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static SystemLanguage systemLanguage { get { return EngineHost.SystemLanguage; } }
        /// <summary>
        /// Only sets EngineHost.QuitRequested and returns, unlike Unity, which shuts the player
        /// down; the calling code keeps running.
        /// </summary>
        public static void Quit() { EngineHost.QuitRequested = true; }
        /// <summary>
        /// Records the URL in EngineHost.OpenedUrls instead of opening it, which Unity does in the
        /// browser or handler for the URL.
        /// </summary>
        public static void OpenURL(string url) { EngineHost.OpenedUrls.Add(url); }
    }

    // The player log is standard error.
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    // Kept as key=value lines in persistentDataPath/PlayerPrefs.txt: read on first use, written on
    // every change, so progress survives a restart.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> s_cache;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (s_cache != null) return s_cache;
                s_cache = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int eq = line.LastIndexOf('=');
                        if (eq > 0) s_cache[line.Substring(0, eq)] = line.Substring(eq + 1);
                    }
                return s_cache;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Prefs.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        }

        public static void SetInt(string key, int value) { Prefs[key] = value.ToString(); Save(); }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text) { this.text = text; }
    }

    // Only text assets exist here: dataPath/Resources/<path>.txt|.csv|.json.
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type type)
        {
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            foreach (string ext in new[] { ".txt", ".csv", ".json" })
            {
                string file = Path.Combine(Application.dataPath, "Resources", path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type type) { m_Type0 = type; }
        public RequireComponent(Type type, Type type2) : this(type) { m_Type1 = type2; }
        public RequireComponent(Type type, Type type2, Type type3) : this(type, type2) { m_Type2 = type3; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public abstract class PropertyAttribute : Attribute { }

    public enum KeyCode { None = 0, Escape = 27 }

    public enum SystemLanguage { English = 10, Japanese = 22, Korean = 23, ChineseSimplified = 40, Unknown = 42 }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
}

namespace UnityEngine.SceneManagement
{
    // The scripts only import this namespace; the host builds the one scene in code.
    public struct Scene
    {
        public string name;
    }
}

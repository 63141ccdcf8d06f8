// Stand-in for the Unity engine (UnityEngine): the player loop. EngineHost is the stub-only control
// the host and tests use (scene load, frames, input, records); Time, Input and Screen read it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static string DataPath = DefaultDataPath();
        public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "BlockPuzzlePersistent");
        public static int ScreenWidth = 720, ScreenHeight = 1280;
        public static SystemLanguage SystemLanguage = SystemLanguage.English;

        // What the host shows beside the scene.
        public static bool QuitRequested;
        public static readonly List<string> OpenedUrls = new List<string>();
        public static readonly List<string> SoundsPlayed = new List<string>();

        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<Behaviour> s_behaviours = new List<Behaviour>();
        internal static readonly List<Timer> s_timers = new List<Timer>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<Object> s_destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
        static bool s_loaded;

        internal sealed class Timer { internal MonoBehaviour owner; internal string method; internal double due; internal float repeat; }

        public static IReadOnlyList<GameObject> Roots
        {
            get { return s_objects.Where(g => g.transform.parent == null).ToList(); }
        }

        // Forgets everything at once, without callbacks; old references then compare equal to null.
        public static void Reset()
        {
            foreach (GameObject go in s_objects)
            {
                go.m_destroyed = true;
                go.m_components.ForEach(c => c.m_destroyed = true);
            }
            s_objects.Clear(); s_behaviours.Clear(); s_timers.Clear(); s_coroutines.Clear(); s_destroyQueue.Clear();
            s_loaded = false;
            Time.s_time = 0; Time.deltaTime = 0f; Time.frameCount = 0;
            Input.s_held = false; Input.mousePosition = Vector3.zero; Input.EndFrame();
            PlayerPrefs.s_cache = null;
            QuitRequested = false; OpenedUrls.Clear(); SoundsPlayed.Clear();
            ScreenWidth = 720; ScreenHeight = 1280; SystemLanguage = SystemLanguage.English;
            Social.ResetServices();
        }

        // Wakes every active object built so far, in creation order: Awake and OnEnable now, Start
        // in the first frame.
        public static void LoadScene()
        {
            s_loaded = true;
            foreach (GameObject go in s_objects.ToArray())
                foreach (Behaviour b in go.m_components.OfType<Behaviour>().ToArray()) SyncOne(b);
        }

        public static void Frame(float dt = 1f / 60f)
        {
            Time.deltaTime = dt;
            Time.s_time += dt;
            Time.frameCount++;
            Behaviour[] all = s_behaviours.ToArray();
            foreach (Behaviour b in all)
                if (b.m_live && !b.m_started) { b.m_started = true; Call(b, "Start"); }
            foreach (Behaviour b in all) if (b.m_live && b.m_started) Call(b, "Update");
            foreach (Timer t in s_timers.ToArray())
            {
                if (!s_timers.Contains(t) || Time.s_time < t.due) continue;
                if (t.repeat < 0f) s_timers.Remove(t); else t.due += t.repeat;
                MethodInfo m = FindMethod(t.owner.GetType(), t.method);
                if (m == null) Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
                else Call(t.owner, m);
            }
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (!c.done && c.owner.m_destroyed) c.done = true;
                if (!c.done && c.Ready) c.Step();
            }
            s_coroutines.RemoveAll(c => c.done);
            foreach (Behaviour b in all) if (b.m_live && b.m_started) Call(b, "LateUpdate");
            while (s_destroyQueue.Count > 0)
            {
                Object[] queue = s_destroyQueue.ToArray();
                s_destroyQueue.Clear();
                foreach (Object o in queue) DestroyNow(o);
            }
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            for (double end = Time.s_time + seconds - 1e-4; Time.s_time < end;) Frame();
        }

        // phase 0 down, 1 move, 2 up; one frame runs with it.
        public static void Touch(int phase, float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0f);
            Input.s_down = phase == 0;
            Input.s_up = phase == 2;
            Input.s_held = phase != 2;
            Frame();
        }

        public static void Key(KeyCode k)
        {
            Input.s_keys.Add(k);
            Frame();
        }

        internal static void Register(GameObject go) { s_objects.Add(go); }

        internal static void AddTimer(MonoBehaviour owner, string method, float delay, float repeat)
        {
            s_timers.Add(new Timer { owner = owner, method = method, due = Time.s_time + delay, repeat = repeat });
        }

        // Brings the behaviours under t up to date with their object's state (awake, enabled, active).
        internal static void Sync(Transform t, bool dying = false)
        {
            foreach (Behaviour b in t.gameObject.m_components.OfType<Behaviour>().ToArray()) SyncOne(b, dying);
            foreach (Transform c in t.m_children.ToArray()) Sync(c, dying);
        }

        internal static void SyncOne(Behaviour b, bool dying = false)
        {
            GameObject go = b.gameObject;
            Func<bool> want = () => s_loaded && !dying && !b.m_destroyed && go.activeInHierarchy;
            if (!b.m_awake && want())
            {
                b.m_awake = true;
                Call(b, "Awake");
            }
            bool live = b.m_awake && b.m_enabled && want();
            if (live != b.m_live)
            {
                b.m_live = live;
                Call(b, live ? "OnEnable" : "OnDisable");
            }
            if ((dying || !go.activeInHierarchy) && b is MonoBehaviour mb) mb.StopAllCoroutines();
        }

        internal static void QueueDestroy(Object o) { if (!s_destroyQueue.Contains(o)) s_destroyQueue.Add(o); }

        // OnDisable, then OnDestroy, on the object and everything under it; then they are gone.
        internal static void DestroyNow(Object o)
        {
            if (o.m_destroyed) return;
            if (o is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
            var comps = new List<Component>();
            if (o is GameObject go)
            {
                Sync(go.transform, true);
                Collect(go.transform, comps);
            }
            else if (o is Component c)
            {
                if (c is Behaviour b) SyncOne(b, true);
                comps.Add(c);
            }
            foreach (Component c in comps)
                if (c is Behaviour b && b.m_awake) Call(b, "OnDestroy");
            foreach (Component c in comps)
            {
                c.m_destroyed = true;
                if (o is GameObject) c.gameObject.m_destroyed = true;
            }
            if (o is GameObject g) g.transform.Attach(null);
            else if (o is Component one) one.gameObject.m_components.Remove(one);
            o.m_destroyed = true;
            s_objects.RemoveAll(x => x.m_destroyed);
            s_behaviours.RemoveAll(x => x.m_destroyed);
            s_timers.RemoveAll(t => t.owner.m_destroyed);
        }

        static void Collect(Transform t, List<Component> comps)
        {
            comps.AddRange(t.gameObject.m_components);
            foreach (Transform c in t.m_children) Collect(c, comps);
        }

        // Lifecycle and Invoke targets: public or private, declared anywhere in the class chain.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (s_methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return s_methods[(type, name)] = m;
        }

        static void Call(Behaviour b, string name)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m != null) Call(b, m);
        }

        // A script's exception is logged and the loop goes on, as in Unity; an IEnumerator result
        // (e.g. IEnumerator Start) runs as a coroutine.
        static void Call(Behaviour b, MethodInfo m)
        {
            try
            {
                object r = m.Invoke(b, null);
                if (r is System.Collections.IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        static string DefaultDataPath()
        {
            for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "Assembly-CSharp.csproj"))) return Path.Combine(d.FullName, "src");
            return Path.Combine(Directory.GetCurrentDirectory(), "src");
        }
    }

    public static class Time
    {
        internal static double s_time;
        public static float time { get { return (float)s_time; } }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Internal in this stub, so scripts cannot read it, whereas Unity's Time.frameCount is
        /// public.
        /// </summary>
        internal static int frameCount;
    }

    public static class Input
    {
        internal static bool s_down, s_up, s_held;
        internal static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 is ever reported here, and buttons 1 and 2 always give false, while Unity
        /// also reports the right and middle buttons; the same holds for GetMouseButtonUp and
        /// GetMouseButton.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_up; }
        public static bool GetMouseButton(int button) { return button == 0 && s_held; }
        public static bool GetKeyDown(KeyCode key) { return s_keys.Contains(key); }

        internal static void EndFrame() { s_down = s_up = false; s_keys.Clear(); }
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height are the fixed sizes kept on EngineHost (720 by 1280 unless changed)
        /// rather than the real window or display that Unity reports.
        /// </summary>
        public static int width { get { return EngineHost.ScreenWidth; } }
        public static int height { get { return EngineHost.ScreenHeight; } }
    }
}

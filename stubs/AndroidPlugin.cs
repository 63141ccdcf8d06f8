// Stand-in for Unity's Java bridge (UnityEngine.AndroidJavaClass/AndroidJavaObject) and the game's Android side
// (com.unity3d.player.UnityPlayer, com.example.mylibrary.UnityBinder): billing and device, answering as a store that is unpaid.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace UnityEngine
{
    // Calls the static members of the C# stand-in class whose full name is the Java class name.
    public class AndroidJavaObject
    {
        const BindingFlags Statics = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
        readonly Type m_type;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_type = typeof(AndroidJavaObject).Assembly.GetType(className);
        }

        public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }

        public T CallStatic<T>(string methodName, params object[] args) => (T)Call(methodName, args);

        public T GetStatic<T>(string fieldName)
        {
            FieldInfo field = m_type.GetField(fieldName, Statics);
            return (T)(field != null ? field.GetValue(null) : m_type.GetProperty(fieldName, Statics).GetValue(null));
        }

        object Call(string methodName, object[] args)
        {
            MethodInfo method = m_type.GetMethods(Statics).First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            return method.Invoke(null, args);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        public static AndroidJavaObject currentActivity = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");

        // What the Java side's UnitySendMessage does: calls the method on the components of the active object of that name.
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            GameObject target = GameObject.Find(objectName);
            if (target == null) return;
            foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
            {
                MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(string) }, null);
                try { method?.Invoke(script, new object[] { message }); }
                catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
            }
        }
    }
}

namespace com.example.mylibrary
{
    public static class UnityBinder
    {
        // Every call the game made, by method name, for the host.
        public static readonly List<string> Calls = new List<string>();

        // The installed version and the store's: the same, so no update is offered.
        public static string AppVersion = "1.0", MarketVersion = "1.0";

        internal static void Reset() { Calls.Clear(); AppVersion = MarketVersion = "1.0"; }

        // The plugin answers its start-up on the PluginMgr object.
        public static void InitPlugin(AndroidJavaObject activity)
        {
            Calls.Add("InitPlugin");
            com.unity3d.player.UnityPlayer.UnitySendMessage("PluginMgr", "OnInitPlugins", "OK");
        }

        public static string getAppVersion() { Calls.Add("getAppVersion"); return AppVersion; }

        public static string getMarketVersionFast() { Calls.Add("getMarketVersionFast"); return MarketVersion; }

        // No gallery here: no image comes back.
        public static void OpenGallery() { Calls.Add("OpenGallery"); }

        // The store answers unpaid: nothing is granted and no message comes back.
        public static void InAppTest() { Calls.Add("InAppTest"); }
        public static void InApp01() { Calls.Add("InApp01"); }
        public static void InApp02() { Calls.Add("InApp02"); }
        public static void InApp03() { Calls.Add("InApp03"); }
        public static void InApp04() { Calls.Add("InApp04"); }
    }
}

// Stand-in for the Unity engine (UnityEngine): MonoBehaviour — Invoke timers and coroutines, which
// EngineHost.Frame runs; yield instructions.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // Invoke keeps running when the object is deactivated, as in Unity; Destroy ends it.
        public void Invoke(string methodName, float time) { EngineHost.AddTimer(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.AddTimer(this, methodName, time, repeatRate); }
        public void CancelInvoke() { EngineHost.s_timers.RemoveAll(t => t.owner == this); }

        // Runs to its first yield at once; Unity refuses to start one on an inactive object.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, routine = routine };
            EngineHost.s_coroutines.Add(c);
            c.Step();
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = EngineHost.FindMethod(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        public void StopCoroutine(Coroutine c) { if (c != null) c.done = true; }
        public void StopCoroutine(IEnumerator routine) { EngineHost.s_coroutines.ForEach(c => { if (c.routine == routine) c.done = true; }); }
        public void StopAllCoroutines() { EngineHost.s_coroutines.ForEach(c => { if (c.owner == this) c.done = true; }); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // One running coroutine. What it yields decides when it goes on: null = next frame,
    // WaitForSeconds = once that much Time.time passed, a Coroutine or IEnumerator = when that one
    // ends, anything with a bool isDone (WWW) = when isDone is true.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        object m_wait;
        int m_frame;
        double m_until;

        internal bool Ready
        {
            get
            {
                if (m_wait is WaitForSeconds) return Time.s_time >= m_until;
                if (m_wait is Coroutine c) return c.done;
                PropertyInfo p = m_wait?.GetType().GetProperty("isDone");
                if (p != null && p.PropertyType == typeof(bool)) return (bool)p.GetValue(m_wait);
                return Time.frameCount > m_frame;
            }
        }

        internal void Step()
        {
            try
            {
                if (!routine.MoveNext()) { done = true; return; }
            }
            catch (System.Exception e)
            {
                done = true;
                Debug.LogError(e is TargetInvocationException ? e.InnerException : e);
                return;
            }
            m_wait = routine.Current;
            m_frame = Time.frameCount;
            if (m_wait is WaitForSeconds w) m_until = Time.s_time + w.seconds;
            if (m_wait is IEnumerator nested) m_wait = owner.StartCoroutine(nested);
        }
    }
}

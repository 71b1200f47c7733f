// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, its messages, Invoke and coroutines with their yield instructions. Written from what the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enableSent, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }

        public void Invoke(string methodName, float time) => World.invokes.Add(new World.Invoked { mb = this, method = methodName, at = Time.time + time, repeat = -1 });
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            World.invokes.Add(new World.Invoked { mb = this, method = methodName, at = Time.time + time, repeat = repeatRate });
    }

    /// <summary>Finds and calls the engine's messages (Awake, Update, OnTriggerEnter2D ...) by name, at any access level.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition && (found == null || m.GetParameters().Length == 0)) found = m;
            return cache[(type, name)] = found;
        }

        /// <summary>Calls the message; an exception is logged, as the engine does, and the frame goes on.</summary>
        internal static object Send(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            try { return m.Invoke(mb, ps.Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return null;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float until;
        /// <summary>
        /// The end time is fixed when the instance is built, so an instance kept and yielded again
        /// later does not wait again. Unity's WaitForSecondsRealtime counts from when the coroutine
        /// starts waiting on it, so one instance can be reused.
        /// </summary>
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
    }

    internal static class Coroutines
    {
        internal static readonly List<Coroutine> all = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour mb, IEnumerator routine)
        {
            var c = new Coroutine { owner = mb };
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{mb.name}' is inactive!");
                c.done = true;
                return c;
            }
            c.stack.Push(routine);
            all.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(MonoBehaviour mb)
        {
            foreach (Coroutine c in all) if (c.owner == (object)mb) c.done = true;
        }

        /// <summary>Resumes every coroutine whose wait is over (once per frame, after Update).</summary>
        internal static void Tick()
        {
            foreach (Coroutine c in all.ToArray())
            {
                if (!c.done && (!c.owner || !c.owner.gameObject.activeInHierarchy)) c.done = true;
                if (!c.done && Ready(c)) Advance(c);
            }
            all.RemoveAll(c => c.done);
        }

        /// <summary>
        /// A yielded value not matched here, such as a number, resumes at the next tick. For a
        /// coroutine started during Update, that tick comes later in the same frame. Unity instead
        /// waits until the next frame for such values.
        /// </summary>
        static bool Ready(Coroutine c) => c.wait switch
        {
            null => Time.frameCount > c.frame,
            WaitForSeconds _ => Time.time >= c.until,
            WaitForSecondsRealtime r => Time.realtimeSinceStartup >= r.until,
            Coroutine inner => inner.done,
            AsyncOperation op => op.isDone,
            _ => true,
        };

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; return; }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = cur;
                c.frame = Time.frameCount;
                if (cur is WaitForSeconds w) c.until = Time.time + w.seconds;
                return;
            }
        }
    }
}

// Stand-in for UnityEngine (engine core): the player loop (MonoBehaviour lifecycle, coroutines, deferred destroys),
// Time, and the yield instructions. Tests and host/ step it with PlayerLoopStandIn.Step/Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; } = 1f / 30f;
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        // Wall-clock seconds since the engine started (not stepped: code busy-waits on it).
        static readonly System.Diagnostics.Stopwatch s_Clock = System.Diagnostics.Stopwatch.StartNew();
        public static float realtimeSinceStartup => (float)s_Clock.Elapsed.TotalSeconds;
        public static int frameCount { get; internal set; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    // Coroutines wait on any AsyncOperation by polling isDone each frame.
    public class AsyncOperation : YieldInstruction
    {
        volatile bool m_IsDone;

        public AsyncOperation() { }

        public virtual bool isDone => m_IsDone;

        // Engine stand-ins finish their operations through this (from any thread).
        internal protected void SetDone() { m_IsDone = true; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal string MethodName;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Waiting;            // what the top of the stack yielded
        internal float WaitUntilTime;
        internal int WaitFrame;             // the frame it yielded in: waits end no earlier than the next frame
        internal bool Done;
        internal Coroutine() { }
    }

    public static class PlayerLoopStandIn
    {
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> s_PendingDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        /// <summary>Set when the code called Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Exceptions thrown by scripts during the loop; they are logged and the loop goes on, as in Unity.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Runs one frame: Start for new behaviours, Update, coroutines, LateUpdate, end of frame, destroys.</summary>
        public static void Step(float deltaSeconds = 1f / 30f)
        {
            Time.frameCount++;
            Time.deltaTime = deltaSeconds;
            Time.time += deltaSeconds;
            Time.unscaledTime += deltaSeconds;

            RunStarts();
            foreach (var mb in Live()) if (mb.m_Started && mb.isActiveAndEnabled) Call(mb, "FixedUpdate");
            foreach (var mb in Live()) if (mb.m_Started && mb.isActiveAndEnabled) Call(mb, "Update");
            RunCoroutines(false);
            Animator.TickAll(deltaSeconds); // animations advance between Update and LateUpdate, firing their events
            foreach (var mb in Live()) if (mb.m_Started && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
            RunCoroutines(true);
            RunDestroys();
        }

        /// <summary>Runs the given number of frames.</summary>
        public static void Run(int frames, float deltaSeconds = 1f / 30f)
        {
            for (int i = 0; i < frames; i++) Step(deltaSeconds);
        }

        /// <summary>Tells every script the application paused or resumed (OnApplicationPause), as the host would.</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (var mb in Live()) if (mb.isActiveAndEnabled) Call(mb, "OnApplicationPause", paused);
        }

        /// <summary>Tells every script the application quits (OnApplicationQuit).</summary>
        public static void ApplicationQuit()
        {
            foreach (var mb in Live()) Call(mb, "OnApplicationQuit");
        }

        static List<MonoBehaviour> Live() => s_Behaviours.Where(b => !b.m_Destroyed).ToList();

        static void RunStarts()
        {
            // Behaviours started during Start (added by another Start) get theirs in the same pass.
            for (int guard = 0; guard < 100; guard++)
            {
                var pending = Live().Where(b => !b.m_Started && b.m_Awoken && b.isActiveAndEnabled).ToList();
                if (pending.Count == 0) break;
                foreach (var mb in pending)
                {
                    if (mb.m_Started || mb.m_Destroyed || !mb.isActiveAndEnabled) continue;
                    mb.m_Started = true;
                    object r = Call(mb, "Start");
                    if (r is IEnumerator e && mb.isActiveAndEnabled) StartCoroutine(mb, e, "Start");
                }
            }
        }

        // ---- lifecycle (called by GameObject / Behaviour) ----
        internal static void Register(MonoBehaviour mb)
        {
            s_Behaviours.Add(mb);
            if (mb.m_GameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
            }
            if (mb.m_Destroyed || !mb.m_Enabled || mb.m_OnEnableCalled || !mb.m_GameObject.activeInHierarchy) return;
            mb.m_OnEnableCalled = true;
            Call(mb, "OnEnable");
        }

        internal static void CallDisable(MonoBehaviour mb)
        {
            if (!mb.m_OnEnableCalled) return;
            mb.m_OnEnableCalled = false;
            Call(mb, "OnDisable");
        }

        internal static void CallDestroy(MonoBehaviour mb)
        {
            CallDisable(mb);
            StopCoroutines(mb, c => true);
            if (mb.m_Awoken && !mb.m_DestroyCalled)
            {
                mb.m_DestroyCalled = true;
                Call(mb, "OnDestroy");
            }
            s_Behaviours.Remove(mb);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.m_Enabled) { if (mb.m_GameObject.activeInHierarchy) Wake(mb); }
            else CallDisable(mb);
        }

        internal static void HierarchyActiveChanged(GameObject root, bool active)
        {
            var objects = active ? root.SelfAndDescendants(false).ToList() : SelfAndActiveDescendants(root).ToList();
            foreach (var go in objects)
                foreach (var c in go.ComponentList.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                    if (active) Wake(mb);
                    else { CallDisable(mb); StopCoroutines(mb, x => true); }
                }
        }

        // The objects that were active under root before it went inactive (their own flags are still on).
        static IEnumerable<GameObject> SelfAndActiveDescendants(GameObject go)
        {
            yield return go;
            foreach (var child in go.m_Transform.m_Children.ToArray())
                if (child.m_GameObject.m_ActiveSelf)
                    foreach (var g in SelfAndActiveDescendants(child.m_GameObject)) yield return g;
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_PendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, delay)));
        }

        static void RunDestroys()
        {
            var due = s_PendingDestroys.Where(p => p.Value <= Time.time + 1e-6f).ToList();
            foreach (var p in due) s_PendingDestroys.Remove(p);
            foreach (var p in due)
            {
                try { if (p.Key) p.Key.DestroyNow(); }
                catch (Exception e) { LogException(e); }
            }
        }

        // ---- script calls ----
        static object Call(MonoBehaviour mb, string method, params object[] args)
        {
            MethodInfo m = Find(mb.GetType(), method, args.Length);
            if (m == null) return null;
            try
            {
                return m.Invoke(mb, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
                return null;
            }
        }

        // The message method of the most derived class that declares it, taking the given number of arguments.
        static MethodInfo Find(Type type, string method, int argCount)
        {
            lock (s_Methods)
            {
                if (!s_Methods.TryGetValue(type, out var map)) s_Methods[type] = map = new Dictionary<string, MethodInfo>();
                if (map.TryGetValue(method, out var found)) return found;
                MethodInfo m = null;
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && !x.IsGenericMethod && x.GetParameters().Length == argCount);
                map[method] = m;
                return m;
            }
        }

        internal static void LogException(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine { Owner = owner, Routine = routine, MethodName = methodName };
            co.Stack.Push(routine);
            s_Coroutines.Add(co);
            Advance(co);   // runs to its first yield now, as Unity does
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var co in s_Coroutines.ToArray())
                if (co.Owner == (object)owner && which(co)) { co.Done = true; s_Coroutines.Remove(co); }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.Waiting;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || Time.frameCount <= co.WaitFrame) return false;
            if (w == null) return true;
            if (w is WaitForSeconds) return Time.time >= co.WaitUntilTime;
            if (w is Coroutine other) return other.Done;
            if (w is AsyncOperation op) return op.isDone;
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in s_Coroutines.ToArray())
            {
                if (co.Done || co.Owner.m_Destroyed) continue;
                if (Ready(co, endOfFrame)) Advance(co);
            }
        }

        static void Advance(Coroutine co)
        {
            while (!co.Done)
            {
                if (co.Stack.Count == 0) { Finish(co); return; }
                IEnumerator top = co.Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); Finish(co); return; }
                if (co.Done) return;   // stopped from inside
                if (!more) { co.Stack.Pop(); co.Waiting = null; continue; }   // a nested routine ended: its parent resumes now
                object y = top.Current;
                if (y is CustomYieldInstruction || (y is IEnumerator && !(y is Coroutine)))
                {
                    // Nested routine: runs now, and the parent resumes when it ends.
                    co.Stack.Push((IEnumerator)y);
                    co.Waiting = null;
                    continue;
                }
                co.Waiting = y;
                co.WaitFrame = Time.frameCount;
                if (y is WaitForSeconds ws) co.WaitUntilTime = Time.time + ws.m_Seconds;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.Done = true;
            s_Coroutines.Remove(co);
        }
    }
}

// Stand-in for the Unity player loop: messages found by name, Awake/OnEnable/Start/Update/OnGUI,
// coroutines and their yield instructions, deferred Destroy, Time and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Player
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        internal static int frameCount;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls a message on the type or its base types, private ones included; an exception
        /// is logged and ends this call alone.</summary>
        internal static void Send(Behaviour b, string message)
        {
            if (!methods.TryGetValue((b.GetType(), message), out var m))
            {
                for (var t = b.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(b.GetType(), message)] = m;
            }
            try { m?.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
        }

        /// <summary>Awakes and enables or disables the behaviours whose state changed, in the object
        /// and, when deep, its children.</summary>
        internal static void Wake(GameObject g, bool deep)
        {
            foreach (var b in g.components.OfType<Behaviour>().ToArray())
            {
                if (b.destroyed) continue;
                if (g.activeInHierarchy && !b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                bool live = g.activeInHierarchy && b.enabled;
                if (live != b.live)
                {
                    b.live = live;
                    Send(b, live ? "OnEnable" : "OnDisable");
                }
            }
            if (!g.activeInHierarchy) routines.RemoveAll(r => r.owner.owner == g);
            if (deep) foreach (var child in g.transform.children.ToArray()) Wake(child.gameObject, true);
        }

        internal static void DestroyNow(Object obj)
        {
            var g = obj as GameObject;
            if (obj is Transform t) g = t.gameObject;
            var all = g is object ? g.GetComponentsInChildren<Component>(true) : new[] { (Component)obj };
            foreach (var b in all.OfType<Behaviour>())
                if (b.live)
                {
                    b.live = false;
                    Send(b, "OnDisable");
                }
            foreach (var c in all)
            {
                c.destroyed = true;
                c.owner.components.Remove(c);
                if (c is Transform) c.owner.destroyed = true;
            }
            if (g is object)
            {
                g.transform.parent?.children.Remove(g.transform);
                objects.RemoveAll(o => o.destroyed);
            }
            routines.RemoveAll(r => r.owner.destroyed);
        }

        static IEnumerable<Behaviour> Live() =>
            objects.ToArray().SelectMany(g => g.components.ToArray()).OfType<Behaviour>().Where(b => b.live && !b.destroyed);

        internal static void Frame(float dt)
        {
            frameCount++;
            Time.deltaTime = dt;
            Time.time += dt;
            foreach (var b in Live())
                if (!b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            Input.SendMouseEvents();
            foreach (var b in Live()) if (b.started) Send(b, "Update");
            foreach (var r in routines.ToArray()) r.Step();
            foreach (var b in Live()) if (b.started) Send(b, "OnGUI");
            foreach (var d in doomed.ToArray())
                if (d.at <= Time.time)
                {
                    doomed.Remove(d);
                    if (d.obj) DestroyNow(d.obj);
                }
            SceneManagement.SceneManager.FinishLoad();
            Input.EndFrame();
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        object waitingFor;
        float resumeAt;
        int lastFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Step()
        {
            if (lastFrame == Player.frameCount) return;
            bool waiting = waitingFor switch
            {
                WaitForSeconds _ => Time.time < resumeAt,
                CustomYieldInstruction c => c.keepWaiting,
                AsyncOperation a => !a.isDone,
                _ => false
            };
            if (!waiting) Advance();
        }

        internal void Advance()
        {
            lastFrame = Player.frameCount;
            bool more = false;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Debug.Log(e); }
            if (!more)
            {
                Player.routines.Remove(this);
                return;
            }
            waitingFor = routine.Current;
            if (waitingFor is WaitForSeconds w) resumeAt = Time.time + w.seconds;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    /// <summary>No time scale here, so real time runs with game time.</summary>
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) => until = Time.time + time;
        public override bool keepWaiting => Time.time < until;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> done = () => false;
        public bool isDone => done();
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}

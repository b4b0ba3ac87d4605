// Stand-in for the Unity engine: MonoBehaviour, coroutines and the frame runner that plays the
// engine's player loop (Awake, Start, Update, coroutines, LateUpdate, OnGUI, end of frame).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines_ = new List<Coroutine>();
        internal bool awoken_, started_;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            coroutines_.Add(co);
            co.step();
            return co;
        }
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = FrameRunner.findMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            var co = StartCoroutine(routine);
            return co;
        }
        public void StopAllCoroutines() { foreach (var c in coroutines_) c.done_ = true; }

        public void Invoke(string methodName, float time) { FrameRunner.After(time, () => { if (this) FrameRunner.invokeByName(this, methodName, null); }, this, methodName); }
        public void CancelInvoke(string methodName) { FrameRunner.cancelInvoke(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds_;
        public WaitForSeconds(float seconds) { seconds_ = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress here is only 0 or 1. Unity also reports values in between while an operation is
        /// still running.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal void finish() { isDone = true; completed?.Invoke(this); }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner_;
        internal readonly Stack<IEnumerator> stack_ = new Stack<IEnumerator>();
        internal bool done_;
        internal object waitFor_;
        internal float resumeAt_;
        internal int yieldFrame_;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            owner_ = owner;
            stack_.Push(routine);
        }

        // Whether the yielded value lets the coroutine go on at this point of the frame.
        internal bool ready(bool endOfFrame)
        {
            switch (waitFor_)
            {
                case null: return !endOfFrame && Time.frameCount > yieldFrame_;
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time >= resumeAt_;
                case Coroutine c: return c.done_;
                case AsyncOperation op: return op.isDone;
                default: return !endOfFrame && Time.frameCount > yieldFrame_;
            }
        }

        internal void step()
        {
            while (!done_)
            {
                if (!owner_ || stack_.Count == 0) { done_ = true; return; }
                var top = stack_.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done_ = true; return; }
                if (!more)
                {
                    stack_.Pop();
                    if (stack_.Count == 0) { done_ = true; return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested)
                {
                    stack_.Push(nested);
                    continue;
                }
                waitFor_ = y;
                yieldFrame_ = Time.frameCount;
                if (y is WaitForSeconds w) resumeAt_ = Time.time + w.seconds_;
                return;
            }
        }
    }

    /// <summary>
    /// The player loop. The start and the tests call <see cref="Step"/> once a frame.
    /// </summary>
    public static class FrameRunner
    {
        private static readonly List<MonoBehaviour> behaviours_ = new List<MonoBehaviour>();
        private static readonly List<(float at, Action action, MonoBehaviour owner, string name)> timers_ = new List<(float, Action, MonoBehaviour, string)>();
        private static readonly ConcurrentQueue<Action> mainThread_ = new ConcurrentQueue<Action>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods_ = new Dictionary<(Type, string, int), MethodInfo>();
        internal static Action endOfFrame_;

        /// <summary>Frames per second of game time.</summary>
        public const float FrameRate = 60f;

        /// <summary>Runs an action on the main thread at the start of the next frame (safe from any thread).</summary>
        public static void Post(Action action) { mainThread_.Enqueue(action); }

        /// <summary>Number of jobs (web requests and the like) still running off the main thread.</summary>
        public static int Pending;


        internal static void After(float seconds, Action action, MonoBehaviour owner = null, string name = null)
        {
            timers_.Add((Time.time + seconds, action, owner, name));
        }
        internal static void cancelInvoke(MonoBehaviour owner, string name)
        {
            timers_.RemoveAll(t => t.owner == owner && (name == null || t.name == name));
        }

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Step()
        {
            // Game time moves on by a fixed 1/60 second each frame here, not by the real time the
            // frame took as in Unity.
            Time.advance(1f / FrameRate);
            while (mainThread_.TryDequeue(out var job)) guard(job);
            foreach (var t in timers_.Where(t => t.at <= Time.time).ToList())
            {
                timers_.Remove(t);
                guard(t.action);
            }
            // FixedUpdate is never called in this loop, unlike Unity, which calls it at fixed time
            // steps before Update.
            var live = behaviours_.Where(b => b && b.isActiveAndEnabled).ToList();
            foreach (var b in live)
            {
                if (b.started_ || !b || !b.isActiveAndEnabled) continue;
                b.started_ = true;
                var r = call(b, "Start");
                if (r is IEnumerator e) b.StartCoroutine(e);
            }
            foreach (var b in live) if (b.started_ && b && b.isActiveAndEnabled) call(b, "Update");
            resume(false);
            foreach (var b in live) if (b.started_ && b && b.isActiveAndEnabled) call(b, "LateUpdate");
            GUI.beginPass();
            foreach (var b in behaviours_.ToList())
            {
                // OnGUI runs once a frame here. Unity calls it once per GUI event, so usually
                // several times a frame.
                if (b.started_ && b && b.isActiveAndEnabled) call(b, "OnGUI");
            }
            GUI.endPass();
            resume(true);
            var eof = endOfFrame_;
            endOfFrame_ = null;
            eof?.Invoke();
            behaviours_.RemoveAll(b => b.destroyed_);
        }

        private static void resume(bool endOfFrame)
        {
            foreach (var b in behaviours_.ToList())
            {
                // Coroutines of an inactive object are only paused here and go on once it is
                // active again. Unity stops them when the object is deactivated.
                if (!b || !b.gameObject.activeInHierarchy) continue;
                foreach (var co in b.coroutines_.ToList())
                {
                    if (!co.done_ && co.ready(endOfFrame)) co.step();
                }
                b.coroutines_.RemoveAll(c => c.done_);
            }
        }

        private static void guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Destroys every object and forgets every script (tests start from nothing).</summary>
        public static void Reset()
        {
            foreach (var go in GameObject.all_.ToList()) go.destroyTree();
            GameObject.all_.Clear();
            behaviours_.Clear();
            timers_.Clear();
            while (mainThread_.TryDequeue(out _)) { }
            endOfFrame_ = null;
            Pending = 0;
            GUI.reset();
            Time.reset();
        }

        internal static void awake(Component c)
        {
            if (c is MonoBehaviour mb && !mb.awoken_)
            {
                mb.awoken_ = true;
                behaviours_.Add(mb);
                call(mb, "Awake");
                if (mb.enabled_ && mb) call(mb, "OnEnable");
            }
        }
        internal static void awakeTree(GameObject go)
        {
            foreach (var g in go.transform.selfAndDescendants().ToList())
            {
                if (!g.activeInHierarchy) continue;
                foreach (var c in g.components_.ToList()) awake(c);
            }
        }
        internal static void destroyComponent(Component c)
        {
            if (c.destroyed_) return;
            if (c is MonoBehaviour mb)
            {
                // OnDisable here is called for every woken script, even one that was already
                // disabled or inactive. On destroy, Unity calls it only for a script that was
                // enabled and active.
                if (mb.awoken_) call(mb, "OnDisable");
                if (mb.awoken_) call(mb, "OnDestroy");
                mb.StopAllCoroutines();
                cancelInvoke(mb, null);
            }
            c.destroyed_ = true;
        }

        internal static IEnumerable<FieldInfo> fieldsOf(Type t)
        {
            for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        internal static MethodInfo findMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (methods_.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= Math.Max(args, 1) && !x.IsGenericMethodDefinition)
                    .OrderBy(x => x.GetParameters().Length == args ? 0 : 1).FirstOrDefault();
            }
            methods_[key] = m;
            return m;
        }

        internal static object call(object target, string name)
        {
            var m = findMethod(target.GetType(), name, 0);
            if (m == null || m.GetParameters().Length != 0) return null;
            try { return m.Invoke(target, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static bool invokeByName(MonoBehaviour target, string name, object value)
        {
            var m = findMethod(target.GetType(), name, value == null ? 0 : 1);
            if (m == null) return false;
            var ps = m.GetParameters();
            try
            {
                var r = m.Invoke(target, ps.Length == 0 ? null : new[] { value });
                if (r is IEnumerator e) target.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }
    }
}

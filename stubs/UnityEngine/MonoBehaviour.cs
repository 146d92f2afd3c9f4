// Stand-in for Unity's UnityEngine.MonoBehaviour (the base of scripts) with its coroutines and yield instructions
// (Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame, WaitUntil) and Invoke. Messages (Awake, Start,
// Update, ...) are found by name on the script's own type and its bases, whatever their access.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal static readonly object Missing = new object();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // awoken: Awake sent; enabledState: OnEnable sent and no OnDisable since; started: Start sent.
        internal bool awoken, enabledState, started;

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            Host.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in Host.coroutines) if (c.owner == this && c.routine == routine) c.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in Host.coroutines) if (c.owner == this) c.done = true;
        }

        public void Invoke(string methodName, float time) => Host.invokes.Add(new Invocation { owner = this, method = methodName, time = Time.time + time });

        public void CancelInvoke(string methodName = null)
        {
            foreach (var i in Host.invokes) if (i.owner == this && (methodName == null || i.method == methodName)) i.done = true;
        }

        public bool IsInvoking(string methodName = null) =>
            Host.invokes.Any(i => !i.done && i.owner == this && (methodName == null || i.method == methodName));

        // Awake once (when the object is active), then OnEnable if enabled.
        internal void Wake()
        {
            if (!gameObject.activeInHierarchy || dying) return;
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            if (isEnabled && !enabledState && gameObject.activeInHierarchy && !dying)
            {
                enabledState = true;
                Call("OnEnable");
            }
        }

        internal void Disable()
        {
            if (!enabledState) return;
            enabledState = false;
            Call("OnDisable");
        }

        // Calls the method of that name (no parameter, or one taking arg); an exception is logged as Unity does.
        // Returns what it returned, or Missing when there is no such method.
        internal object Call(string methodName, object arg = null)
        {
            var type = GetType();
            if (!methods.TryGetValue((type, methodName), out var m))
            {
                for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == methodName && x.GetParameters().Length <= 1)
                        .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                methods[(type, methodName)] = m;
            }
            if (m == null) return Missing;
            try
            {
                return m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException t ? t.InnerException : e);
                return null;
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    // A running coroutine: a stack of iterators (a yielded IEnumerator runs nested) and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object wait;
        int frame, endOfFrame;
        float until;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Push(routine);
        }

        // Whether it goes on in this phase: after Update (endOfFramePhase false) or at the end of the frame.
        internal bool Ready(bool endOfFramePhase)
        {
            if (done) return false;
            if (!owner || !owner.gameObject.activeInHierarchy) { done = true; return false; }
            switch (wait)
            {
                case WaitForEndOfFrame _: return endOfFramePhase && endOfFrame < Host.endOfFrameCount;
                case Coroutine c: return !endOfFramePhase && c.done;
                case AsyncOperation op: return !endOfFramePhase && op.isDone;
                case WaitForSeconds _: return !endOfFramePhase && frame < Time.frameCount && Time.time >= until;
                case WaitUntil w: return !endOfFramePhase && frame < Time.frameCount && w.predicate();
                default: return !endOfFramePhase && frame < Time.frameCount;
            }
        }

        // Runs it up to its next yield.
        internal void Step()
        {
            while (!done)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count > 0) continue;
                    done = true;
                    foreach (var waiting in Host.coroutines.ToArray())
                        if (!waiting.done && waiting.wait == this && waiting.owner) waiting.Step();
                    return;
                }
                wait = top.Current;
                if (wait is IEnumerator nested) { stack.Push(nested); continue; }
                if (wait is Coroutine c && c.done) continue;
                frame = Time.frameCount;
                endOfFrame = Host.endOfFrameCount;
                if (wait is WaitForSeconds w) until = Time.time + w.seconds;
                return;
            }
        }
    }

    internal sealed class Invocation
    {
        internal MonoBehaviour owner;
        internal string method;
        internal float time;
        internal bool done;
    }
}

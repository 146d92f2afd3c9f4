// Stand-in for UniRx's MainThreadDispatcher and AddTo (neuecc), not the real library. A hidden runner
// object (created on first use, kept across scenes, re-created after Host.Reset) runs, in its Update on the
// engine's thread, the work posted from any thread and the timers on the scaled clock.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace UniRx
{
    public class MainThreadDispatcher : MonoBehaviour
    {
        internal class Timer : IDisposable
        {
            public double period, elapsed;
            public bool repeat;
            public Action tick;
            public void Dispose() => timers.Remove(this);
        }

        static MainThreadDispatcher instance;
        static Thread mainThread = Thread.CurrentThread;
        static readonly ConcurrentQueue<(Action<object> action, object state)> queue = new ConcurrentQueue<(Action<object>, object)>();
        static readonly List<Timer> timers = new List<Timer>();
        internal static int epoch;

        static MainThreadDispatcher() => Host.OnReset += () =>
        {
            instance = null;
            mainThread = Thread.CurrentThread;
            queue.Clear();
            timers.Clear();
            epoch++;
        };

        public static bool IsInMainThread => Thread.CurrentThread == mainThread;

        // On the main thread the action runs at once, otherwise in the next update.
        public static void Send(Action<object> action, object state)
        {
            if (IsInMainThread) Run(action, state);
            else Post(action, state);
        }

        internal static void Post(Action<object> action, object state)
        {
            if (IsInMainThread) Ensure();
            queue.Enqueue((action, state));
        }

        internal static Timer Schedule(TimeSpan period, bool repeat, Action tick)
        {
            Ensure();
            var timer = new Timer { period = period.TotalSeconds, repeat = repeat, tick = tick };
            timers.Add(timer);
            return timer;
        }

        static void Ensure()
        {
            if (instance) return;
            var go = new GameObject("MainThreadDispatcher");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<MainThreadDispatcher>();
        }

        // Errors are logged, as UniRx's dispatcher does, so one failing subscriber does not stop the rest.
        static void Run(Action<object> action, object state)
        {
            try { action(state); }
            catch (Exception e) { Debug.LogException(e); }
        }

        void Update()
        {
            mainThread = Thread.CurrentThread;
            foreach (var timer in timers.ToArray())
            {
                if (!timers.Contains(timer) || (timer.elapsed += Time.deltaTime) < timer.period) continue;
                timer.elapsed -= timer.period;
                if (!timer.repeat) timers.Remove(timer);
                Run(_ => timer.tick(), null);
            }
            for (int n = queue.Count; n > 0 && queue.TryDequeue(out var item); n--) Run(item.action, item.state);
        }
    }

    public static class DisposableExtensions
    {
        // Disposed when the object is destroyed (at once if it already is).
        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (!gameObject)
            {
                disposable.Dispose();
                return disposable;
            }
            var trigger = gameObject.GetComponent<DisposeOnDestroy>();
            if (!trigger) trigger = gameObject.AddComponent<DisposeOnDestroy>();
            trigger.disposables.Add(disposable);
            return disposable;
        }

        class DisposeOnDestroy : MonoBehaviour
        {
            internal readonly List<IDisposable> disposables = new List<IDisposable>();

            void OnDestroy()
            {
                foreach (var disposable in disposables) disposable.Dispose();
            }
        }
    }
}

// Stand-in for DOTween (Demigiant), not the real library: tweens, sequences and eases, run on the engine
// stand-in's clock by a hidden runner object. Tweens play on their own from the next frame, kill themselves
// when complete (unless SetAutoKill(false)) and fire OnStart/OnPlay/OnComplete as DOTween does.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// This stub has only four eases; DOTween's Ease enum has many more, such as InSine and
    /// OutElastic.
    /// </summary>
    public enum Ease { Linear, InOutQuad, OutQuad, OutBack }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay;
        internal double position, waited;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled, autoKill = true, started, complete, killed;
        internal TweenCallback onStart, onPlay, onComplete;

        internal abstract void Startup();
        internal abstract void Apply(float time, bool update);

        // Moves the tween to a time; update is true when the clock moves it (only then OnStart/OnPlay fire).
        internal void Goto(double time, bool update)
        {
            if (!started)
            {
                started = true;
                Startup();
                if (update) { Call(onStart); Call(onPlay); }
            }
            // The position stops at duration, so a tween here never loops, unlike DOTween, where
            // SetLoops repeats it.
            position = Math.Min(time, duration);
            Apply((float)position, update);
            if (position >= duration && !complete)
            {
                complete = true;
                Call(onComplete);
            }
        }

        // DOTween's safe mode: a failing callback is logged, the tweens go on.
        static void Call(TweenCallback callback)
        {
            try { callback?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Action<float>> setup;
        Action<float> apply;

        // setup reads the start value when the tween starts and gives what applies an eased 0..1 progress.
        internal Tweener(object target, float duration, Func<Action<float>> setup)
        {
            this.target = target;
            this.duration = duration;
            this.setup = setup;
            DOTween.Add(this);
        }

        internal override void Startup() => apply = setup();

        internal override void Apply(float time, bool update) => apply(duration > 0 ? Evaluate(ease, time / duration) : 1);

        // DOTween's formulas (OutBack with the default overshoot 1.70158).
        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutQuad: return (t *= 2) < 1 ? 0.5f * t * t : -0.5f * ((--t) * (t - 2) - 1);
                case Ease.OutBack: return (t -= 1) * t * ((1.70158f + 1) * t + 1.70158f) + 1;
                default: return -t * (t - 2);
            }
        }
    }

    public class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        internal float lastAt;

        internal Sequence() => DOTween.Add(this);

        internal Sequence Insert(float at, Tween tween)
        {
            DOTween.tweens.Remove(tween);
            items.Add((at, tween));
            lastAt = at;
            duration = Math.Max(duration, at + tween.duration);
            return this;
        }

        internal override void Startup() { }

        internal override void Apply(float time, bool update)
        {
            foreach (var (at, tween) in items)
                if (!tween.complete && time >= at) tween.Goto(time - at, update);
        }
    }

    public class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static Runner runner;

        static DOTween() => Host.OnReset += () => { tweens.Clear(); runner = null; };

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => To(null, getter, setter, endValue, duration, Lerp);

        public static Sequence Sequence() => new Sequence();

        internal static Tweener To<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
            => new Tweener(target, duration, () =>
            {
                var from = getter();
                return p => setter(lerp(from, endValue, p));
            });

        internal static float Lerp(float a, float b, float p) => a + (b - a) * p;

        internal static void Add(Tween tween)
        {
            if (!runner)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            tweens.Add(tween);
        }

        internal static int Kill(object target, bool complete)
        {
            int count = 0;
            foreach (var tween in tweens.ToArray())
            {
                if (tween.killed || !ReferenceEquals(tween.target, target)) continue;
                if (complete) tween.Complete();
                tween.killed = true;
                count++;
            }
            return count;
        }

        // One tick: delays first, then the tweens move; finished ones go (a destroyed target kills its tween).
        static void Tick()
        {
            foreach (var tween in tweens.ToArray())
            {
                if (tween.killed || tween.target is UnityEngine.Object o && !o)
                {
                    tween.killed = true;
                    tweens.Remove(tween);
                    continue;
                }
                if (tween.complete) continue;
                double dt = tween.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                if (tween.waited < tween.delay)
                {
                    tween.waited += dt;
                    if (tween.waited < tween.delay) continue;
                    dt = tween.waited - tween.delay;
                }
                tween.Goto(tween.position + dt, true);
                if (tween.complete && tween.autoKill) tween.killed = true;
            }
        }

        class Runner : MonoBehaviour
        {
            /// <summary>
            /// Every tween advances once per Update; DOTween can also move tweens in LateUpdate or
            /// FixedUpdate through UpdateType, which this stub lacks.
            /// </summary>
            void Update() => Tick();
        }
    }
}

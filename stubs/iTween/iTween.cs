// Stand-in for iTween (Bob Berkebile / Pixelplacement), not the real library: ValueTo (float, Color) and
// AudioTo (volume, pitch) with time, delay, easetype and ignoretimescale; onupdate (with the current value)
// and oncomplete (with oncompleteparams) are sent by name with SendMessage to their targets (default: the
// tweened object). A hidden runner ticks the tweens, so they also run while the tweened object is inactive
// (the fade hider is); a tween ends when its object is destroyed.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps every tween in one static list that the Update of a single hidden runner advances, easing
/// the progress and sending callbacks; Host.OnReset empties the list and drops the runner.
/// </summary>
public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only three of iTween's ease types exist here, so a name such as easeInOutSine, which iTween
    /// accepts, makes Enum.Parse in Launch throw.
    /// </summary>
    public enum EaseType { linear, easeOutQuad, easeOutExpo }

    class Run
    {
        public GameObject target;
        public Hashtable args;
        public float time, delay;
        public double elapsed;
        public EaseType ease;
        public bool unscaled;
        public Func<Func<float, object>> setup;
        public Func<float, object> apply;
    }

    static readonly List<Run> runs = new List<Run>();
    static iTween runner;

    static iTween() => Host.OnReset += () => { runs.Clear(); runner = null; };

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        object from = args["from"], to = args["to"];
        Launch(target, args, EaseType.easeOutExpo, () => p => from is Color a && to is Color b
            ? new Color(Lerp(a.r, b.r, p), Lerp(a.g, b.g, p), Lerp(a.b, b.b, p), Lerp(a.a, b.a, p))
            : (object)Lerp(Convert.ToSingle(from), Convert.ToSingle(to), p));
    }

    public static void AudioTo(GameObject target, Hashtable args)
    {
        var source = args["audiosource"] as AudioSource;
        if (!source) source = target.GetComponent<AudioSource>();
        if (!source)
        {
            Debug.LogError("iTween Error: AudioTo requires an AudioSource.");
            return;
        }
        Launch(target, args, EaseType.linear, () =>
        {
            float volume = source.volume, pitch = source.pitch;
            float toVolume = Convert.ToSingle(args["volume"] ?? volume), toPitch = Convert.ToSingle(args["pitch"] ?? pitch);
            return p =>
            {
                source.volume = Lerp(volume, toVolume, p);
                source.pitch = Lerp(pitch, toPitch, p);
                return null;
            };
        });
    }

    static void Launch(GameObject target, Hashtable args, EaseType ease, Func<Func<float, object>> setup)
    {
        if (!runner)
        {
            var go = new GameObject("iTween");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<iTween>();
        }
        var easeType = args["easetype"];
        runs.Add(new Run
        {
            target = target,
            args = args,
            setup = setup,
            time = Convert.ToSingle(args["time"] ?? 1f),
            delay = Convert.ToSingle(args["delay"] ?? 0f),
            unscaled = args["ignoretimescale"] is bool b && b,
            ease = easeType is string name ? (EaseType)Enum.Parse(typeof(EaseType), name, true) : easeType is EaseType e ? e : ease
        });
    }

    void Update()
    {
        foreach (var run in runs.ToArray())
        {
            if (!run.target)
            {
                runs.Remove(run);
                continue;
            }
            run.elapsed += run.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            if (run.elapsed < run.delay) continue;
            if (run.apply == null) run.apply = run.setup();
            float p = run.time > 0 ? (float)Math.Min(1, (run.elapsed - run.delay) / run.time) : 1;
            Send(run, "onupdate", run.apply(Evaluate(run.ease, p)));
            if (p < 1) continue;
            runs.Remove(run);
            Send(run, "oncomplete", run.args["oncompleteparams"]);
        }
    }

    static void Send(Run run, string callback, object value)
    {
        if (!(run.args[callback] is string method)) return;
        var to = run.args.Contains(callback + "target") ? run.args[callback + "target"] as GameObject : run.target;
        if (to) to.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
    }

    // iTween's formulas, as a 0..1 progress.
    static float Evaluate(EaseType ease, float p)
    {
        switch (ease)
        {
            case EaseType.easeOutQuad: return -p * (p - 2);
            case EaseType.easeOutExpo: return 1 - (float)Math.Pow(2, -10 * p);
            default: return p;
        }
    }

    static float Lerp(float a, float b, float p) => a + (b - a) * p;
}

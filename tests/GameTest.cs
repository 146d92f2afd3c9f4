// Test support: every test runs on a fresh engine stand-in (Host.Reset) with its own persistentDataPath, and
// builds its objects as a scene holds them (inactive while components are added and set, then activated).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.Events;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    // What the game and the stand-ins printed during the test.
    protected readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Console.SetOut(output);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        Host.Reset();
        // The game's static events outlive the engine's objects: each test starts with none, as a new process.
        Wallet.onChanged = null;
        Skill.onSkillUpdated = null;
    }

    public virtual void Dispose()
    {
        Console.SetOut(console);
        Host.Reset();
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }

    protected static T Make<T>(Action<T> setup = null, Transform parent = null) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent);
        var component = go.AddComponent<T>();
        setup?.Invoke(component);
        go.SetActive(true);
        return component;
    }

    // A UnityEvent as a scene wires it: raising it runs the given call.
    protected static UnityEvent Count(Action call)
    {
        var e = new UnityEvent();
        e.AddListener(() => call());
        return e;
    }

    // The names of the Logged events raised, in order.
    protected readonly List<string> events = new List<string>();

    protected UnityEvent Logged(string name) => Count(() => events.Add(name));

    protected static void Frames(int count = 1, float deltaTime = 1f / 60f)
    {
        for (int i = 0; i < count; i++) Host.Frame(deltaTime);
    }

    // Frames, paced on the wall clock, until work done off the engine's thread (downloads) has arrived.
    protected static bool FramesUntil(Func<bool> done, int maxFrames = 3000)
    {
        for (int i = 0; i < maxFrames && !done(); i++)
        {
            Host.Frame();
            Thread.Sleep(2);
        }
        return done();
    }
}

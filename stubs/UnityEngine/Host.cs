// The host side of the Unity engine stand-in (not Unity's API): what Unity itself does around the scripts, done here
// by the program or test that runs the game.
//   Frame(deltaTime = 1/60)   one player-loop frame: advances Time (deltaTime = dt * timeScale, unscaledDeltaTime = dt),
//                             then pending Start()s, FixedUpdate (in fixedDeltaTime steps of scaled time), Update,
//                             coroutines (null, WaitForSeconds, WaitUntil), Invoke timers, LateUpdate,
//                             WaitForEndOfFrame coroutines, end-of-frame Destroy()s, then a pending scene load.
//   Run(seconds, deltaTime)   frames until that much unscaled time has passed.
//   SceneLoading              called when a scene becomes active after LoadScene(Async): create its objects here.
//   ScenesInBuild             the build list: Scene.buildIndex is a name's index in it (else -1); LoadScene(int) uses it.
//   SetKey(key, down)         presses or releases a key; Input.GetKey follows, GetKeyDown/GetKeyUp/anyKeyDown/
//                             inputString hold until the end of the next frame.
//   SetTouch(position), Touch the single touch (null: none); TouchKit reads it.
//   Reset()                   destroys every object (no messages), makes a fresh empty active scene "Scene", resets
//                             Time (time 0, timeScale 1) and input, reloads PlayerPrefs from the file under the current
//                             persistentDataPath, then raises OnReset (stand-ins clear their static state there).
// Objects as a scene holds them: create the GameObject, SetActive(false), add the components and set their fields,
// then SetActive(true), so Awake/OnEnable see the fields set. A prefab: an object under an inactive holder;
// Instantiate makes live copies of it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static int endOfFrameCount;
        static float fixedTimeDue;

        public static Action<Scene> SceneLoading { get; set; }
        public static string[] ScenesInBuild { get; set; } = new string[0];
        public static event Action OnReset;
        public static Vector2? Touch { get; private set; }

        public static void SetKey(KeyCode key, bool down) => Input.SetKey(key, down);
        public static void SetTouch(Vector2? position) => Touch = position;

        public static void Frame(float deltaTime = 1f / 60f)
        {
            Time.Advance(deltaTime);
            for (int i = 0; i < behaviours.Count; i++)
            {
                var b = behaviours[i];
                if (b.started || !b.enabledState || b.dying) continue;
                b.started = true;
                if (b.Call("Start") is IEnumerator routine) b.StartCoroutine(routine);
            }
            fixedTimeDue += Time.deltaTime;
            while (Time.fixedDeltaTime > 0f && fixedTimeDue >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedTimeDue -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Send("FixedUpdate");
                Time.inFixedStep = false;
            }
            Send("Update");
            RunCoroutines(false);
            for (int i = 0, n = invokes.Count; i < n; i++)
            {
                var invoke = invokes[i];
                if (invoke.done || Time.time < invoke.time) continue;
                invoke.done = true;
                if (invoke.owner && invoke.owner.Call(invoke.method) == MonoBehaviour.Missing)
                    Debug.LogError("Trying to Invoke method: " + invoke.owner.GetType().Name + "." + invoke.method + " couldn't be called.");
            }
            Send("LateUpdate");
            endOfFrameCount++;
            RunCoroutines(true);
            while (pendingDestroy.Count > 0)
            {
                var obj = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                Object.DestroyNow(obj);
            }
            Input.EndFrame();
            SceneManager.EndOfFrame();
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.done || !c.owner);
            invokes.RemoveAll(c => c.done || !c.owner);
        }

        // Sends a per-frame message to the started, enabled scripts on active objects that were there when it began.
        static void Send(string message)
        {
            for (int i = 0, n = behaviours.Count; i < n; i++)
            {
                var b = behaviours[i];
                if (b.started && b.enabledState && !b.dying) b.Call(message);
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            for (int i = 0, n = coroutines.Count; i < n; i++)
                if (coroutines[i].Ready(endOfFrame)) coroutines[i].Step();
        }

        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            for (double passed = 0; passed < seconds - deltaTime * 1e-3; passed += deltaTime) Frame(deltaTime);
        }

        public static void Reset()
        {
            foreach (var go in objects)
            {
                go.dying = go.destroyed = true;
                foreach (var c in go.components) c.dying = c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            fixedTimeDue = 0f;
            SceneManager.Reset();
            Time.Reset();
            Input.Clear();
            Touch = null;
            Screen.sleepTimeout = Screen.SystemSetting;
            PlayerPrefs.Reload();
            OnReset?.Invoke();
        }
    }
}

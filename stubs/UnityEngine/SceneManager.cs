// Stand-in for Unity's UnityEngine.SceneManagement (Scene, SceneManager) and UnityEngine.AsyncOperation. A scene
// load happens at the end of the frame: what DontDestroyOnLoad did not keep is destroyed, the new scene becomes
// active, activeSceneChanged is raised and Host.SceneLoading fills it. LoadSceneAsync takes one frame more.
using System;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    internal sealed class SceneData
    {
        internal readonly string name;
        internal bool loaded = true;

        internal SceneData(string name) { this.name = name; }
    }

    public struct Scene
    {
        readonly SceneData data;

        internal Scene(SceneData data) { this.data = data; }

        public string name => data?.name;
        public int buildIndex => data == null || Host.ScenesInBuild == null ? -1 : Array.IndexOf(Host.ScenesInBuild, data.name);
        public bool isLoaded => data != null && data.loaded;

        public bool IsValid() => data != null;

        public GameObject[] GetRootGameObjects()
        {
            var scene = data;
            return Host.objects.Where(o => !o.destroyed && o.sceneData == scene && (object)o.transform.parent == null).ToArray();
        }
    }

    public static class SceneManager
    {
        internal static SceneData active = new SceneData("Scene");
        internal static readonly SceneData kept = new SceneData("DontDestroyOnLoad");
        static string pendingName;
        static AsyncOperation pendingOperation;

        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() => new Scene(active);

        /// <summary>
        /// Any name is accepted and loaded at the end of the frame, even one not listed in
        /// Host.ScenesInBuild; Unity logs an error and loads nothing for a scene that is not in the
        /// build settings.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            pendingName = sceneName;
            pendingOperation = null;
        }

        public static void LoadScene(int sceneBuildIndex) => LoadScene(Host.ScenesInBuild[sceneBuildIndex]);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            pendingName = sceneName;
            return pendingOperation = new AsyncOperation();
        }

        internal static void EndOfFrame()
        {
            if (pendingName == null) return;
            var operation = pendingOperation;
            if (operation != null && operation.progress < 0.9f) { operation.progress = 0.9f; return; }
            if (operation != null && !operation.allowSceneActivation) return;
            string sceneName = pendingName;
            pendingName = null;
            pendingOperation = null;
            var old = active;
            foreach (var go in Host.objects.ToArray())
                if (go.sceneData != kept && !go.dying && (object)go.transform.parent == null) Object.DestroyNow(go);
            old.loaded = false;
            active = new SceneData(sceneName);
            if (operation != null) { operation.progress = 1f; operation.isDone = true; }
            activeSceneChanged?.Invoke(new Scene(old), new Scene(active));
            Host.SceneLoading?.Invoke(new Scene(active));
        }

        internal static void Reset()
        {
            active = new SceneData("Scene");
            pendingName = null;
            pendingOperation = null;
            activeSceneChanged = null;
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

/*
 * Adds GameObject helpers for logging with the scene and object name as a prefix, and for adding a
 * component while the object is briefly inactive. Deactivate returns a disposable section that
 * records activeSelf, deactivates the object and restores the recorded state on Dispose.
 */
using System;
using UnityEngine;

namespace Project.Template
{
    public static class ExtentionsGameObject
    {
        public static string SceneName(){
			return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		}

		static string StringPattern(GameObject gameObject, string message){
			return "[" + SceneName() + "]:" + gameObject.name + ":" + message;
		}

		public static void LogError(this GameObject gameObject, string message){
			// Passing the text as the {0} argument keeps braces in message from being read as
			// format items.
			Debug.LogErrorFormat(gameObject, "{0}", StringPattern(gameObject, message));
		}

		public static void Log(this GameObject gameObject, string message){
			Debug.LogFormat(gameObject, "{0}", StringPattern(gameObject, message));
		}

        public static T AddComponent<T>(this GameObject gameObject, Action<T> action) where T : Component
        {
            // While the object is inactive, the new component's Awake and OnEnable wait, so action
            // configures it first; Dispose then reactivates an object that was active before.
            using (gameObject.Deactivate())
            {
                var t = gameObject.AddComponent<T>();
                if (action != null)
                    action(t);
                return t;
            }
        }

        public static IDisposable Deactivate(this GameObject gameObject)
        {
            return new GameObjectDeactivateSection(gameObject);
        }

        private class GameObjectDeactivateSection : IDisposable
        {
            GameObject go;
            bool oldState;

            public GameObjectDeactivateSection(GameObject gameObject)
            {
                go = gameObject;
                oldState = go.activeSelf;
                go.SetActive(false);
            }

            public void Dispose()
            {
                go.SetActive(oldState);
            }
        }
    }
}

// Stand-in for SA.Common.Pattern.Singleton<T> (Stan's Assets common code of Ultimate Mobile): not the real library.
// As in the original, the instance is a component on its own DontDestroyOnLoad GameObject, made on first use and
// made again once destroyed (Host.Reset destroys it, which also clears the session state kept on it).
using UnityEngine;

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (!instance)
                {
                    var holder = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(holder);
                    instance = holder.AddComponent<T>();
                }
                return instance;
            }
        }
    }
}

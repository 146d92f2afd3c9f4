/*
 * Lets any MonoBehaviour log an error through the LogError extension on its GameObject.
 */
using UnityEngine;

namespace Project.Template
{
    public static class ExtentionsMonoBehaviour
    {
        public static void LogError(this MonoBehaviour monoBehaviour, string message)
        {
            monoBehaviour.gameObject.LogError(message);
        }
    }
}

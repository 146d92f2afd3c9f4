// Stand-in for Unity's UnityEngine.Debug: messages and warnings go to stdout, errors and exceptions to stderr;
// DrawLine draws nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message ?? "Null");
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + (message ?? "Null"));
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + (message ?? "Null"));
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
        /// <summary>
        /// The context argument is ignored here, while Unity uses it to link the message to that
        /// object in the Console.
        /// </summary>
        public static void LogFormat(Object context, string format, params object[] args) => Log(string.Format(format, args));
        public static void LogErrorFormat(Object context, string format, params object[] args) => LogError(string.Format(format, args));
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
    }
}

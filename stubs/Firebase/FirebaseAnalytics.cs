// Stand-in for Firebase Analytics (Firebase Unity SDK): not the real SDK. Nothing is sent; each call prints one line.
using System;
using System.Globalization;
using System.Linq;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string ParameterLevel = "level";

        /// <summary>
        /// Only prints the event. The SDK's rules for event and parameter names are not checked
        /// here.
        /// </summary>
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Console.WriteLine("[Firebase] LogEvent " + name + string.Concat(parameters.Select(p => " " + p.Name + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }

        public static void SetUserId(string userId)
        {
            Console.WriteLine("[Firebase] SetUserId " + userId);
        }

        public static void SetUserProperty(string name, string property)
        {
            Console.WriteLine("[Firebase] SetUserProperty " + name + "=" + property);
        }

        public static void SetCurrentScreen(string screenName, string screenClass)
        {
            Console.WriteLine("[Firebase] SetCurrentScreen " + screenName + " class=" + screenClass);
        }
    }

    public class Parameter
    {
        internal readonly string Name;
        // A string, long or double, as the SDK sends it.
        internal readonly object Value;

        public Parameter(string parameterName, string parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public Parameter(string parameterName, long parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public Parameter(string parameterName, double parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }
    }
}

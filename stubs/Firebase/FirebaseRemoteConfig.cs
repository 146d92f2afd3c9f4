// Stand-in for Firebase Remote Config (Firebase Unity SDK, legacy static API): not the real SDK. There is no
// server: values come from the defaults the game sets. The defaults live as long as the process, like the game's
// own once-per-process FirebaseInit.InitRemoteConfig that sets them, so they are not cleared on Host.Reset.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
    public static class FirebaseRemoteConfig
    {
        private static Dictionary<string, object> defaults = new Dictionary<string, object>();

        public static ConfigSettings Settings { get; set; } = new ConfigSettings();

        public static void SetDefaults(IDictionary<string, object> defaultsMap)
        {
            defaults = new Dictionary<string, object>(defaultsMap);
        }

        public static ConfigValue GetValue(string key)
        {
            return GetValue(key, null);
        }

        public static ConfigValue GetValue(string key, string configNamespace)
        {
            object value;
            defaults.TryGetValue(key, out value);
            return new ConfigValue(Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty);
        }

        // Nothing is ever fetched, so there is nothing to activate.
        public static bool ActivateFetched()
        {
            return false;
        }

        public static Task FetchAsync()
        {
            Console.WriteLine("[Firebase] RemoteConfig FetchAsync (no server, defaults stay)");
            return Task.CompletedTask;
        }
    }

    public class ConfigSettings
    {
        public bool IsDeveloperMode { get; set; }
    }

    public struct ConfigValue
    {
        private readonly string text;

        internal ConfigValue(string text)
        {
            this.text = text;
        }

        public string StringValue => text ?? string.Empty;
        public long LongValue => string.IsNullOrEmpty(text) ? 0 : long.Parse(text, CultureInfo.InvariantCulture);
        public double DoubleValue => string.IsNullOrEmpty(text) ? 0 : double.Parse(text, CultureInfo.InvariantCulture);
    }
}

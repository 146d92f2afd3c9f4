// Stand-in for I2 Localization's LocalizationManager (I2.Loc): not the real library. Terms are English only and
// come from the data file that ships with the game: <app folder>/Localization/terms.json (src/Localization), a JSON
// object of term -> text. An unknown term gives null. The optional parameters change nothing here. The file holds
// one language, English; CurrentLanguage is empty (none chosen) at each start until the game sets it.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private static Dictionary<string, string> terms;
        private static readonly string[] languages = { "English" };

        static LocalizationManager() => Host.OnReset += () => CurrentLanguage = "";

        public static string CurrentLanguage { get; set; } = "";

        public static bool HasLanguage(string Language) => Array.IndexOf(languages, Language) >= 0;

        public static string GetTermTranslation(string Term, bool FixForRTL = true, int maxLineLengthAtRTL = 0, bool ignoreRTLnumbers = true,
            bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage = null)
        {
            if (terms == null)
            {
                string path = Path.Combine(AppContext.BaseDirectory, "Localization", "terms.json");
                terms = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path));
            }
            string text;
            return Term != null && terms.TryGetValue(Term, out text) ? text : null;
        }
    }
}

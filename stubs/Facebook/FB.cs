// Stand-in for the Facebook SDK for Unity (Facebook.Unity): not the real SDK. Nothing is sent; each call prints one
// line. Login succeeds only where the setting GAME_FACEBOOK_PROFILE names an existing local JSON profile file; the
// graph call "/me?..." then answers that profile (objects as Dictionary<string, object>, arrays as List<object>,
// as the SDK's MiniJSON gives them). Otherwise results carry an Error and IsLoggedIn stays false.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET
    }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    internal class Result : ILoginResult, IGraphResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public string RawResult { get; set; } = string.Empty;
        public bool Cancelled => false;
    }

    public static class FB
    {
        static FB()
        {
            Host.OnReset += () => IsInitialized = IsLoggedIn = false;
        }

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get; private set; }

        /// <summary>
        /// Marks FB initialized and calls onInitComplete before returning. onHideUnity, which the
        /// SDK calls when its dialogs hide or show Unity, is never called here, and authResponse is
        /// ignored.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            Console.WriteLine("[Facebook] Init");
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
            Console.WriteLine("[Facebook] ActivateApp");
        }

        /// <summary>
        /// No login dialog opens and the permissions are only printed. The result is never
        /// Cancelled, which in the SDK happens when the user cancels.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            string path = Environment.GetEnvironmentVariable("GAME_FACEBOOK_PROFILE");
            var result = new Result();
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                result.Error = "Login failed: no Facebook profile (GAME_FACEBOOK_PROFILE)";
            }
            IsLoggedIn = result.Error == null;
            Console.WriteLine("[Facebook] LogInWithReadPermissions " + string.Join(",", permissions ?? Enumerable.Empty<string>())
                              + (IsLoggedIn ? " -> logged in" : " -> " + result.Error));
            callback?.Invoke(result);
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            Console.WriteLine("[Facebook] API " + method + " " + query);
            var result = new Result();
            string path = Environment.GetEnvironmentVariable("GAME_FACEBOOK_PROFILE");
            // Unlike a real Graph request, the method, formData and the part of the query after
            // "/me" do not change the answer: any query starting with "/me" returns the whole
            // profile file.
            if (!IsLoggedIn || !query.StartsWith("/me") || string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                result.Error = "Graph request failed: not logged in or unknown query";
            }
            else
            {
                result.RawResult = File.ReadAllText(path);
                var token = JsonConvert.DeserializeObject<JToken>(result.RawResult, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
                result.ResultDictionary = (Dictionary<string, object>)Plain(token);
            }
            callback?.Invoke(result);
        }

        private static object Plain(JToken token)
        {
            switch (token)
            {
                case JObject o: return o.Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
                case JArray a: return a.Select(Plain).ToList();
                default: return ((JValue)token).Value;
            }
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null)
        {
            Console.WriteLine("[Facebook] ShareLink " + contentURL + " title=" + contentTitle + " description=" + contentDescription + " photo=" + photoURL);
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Console.WriteLine("[Facebook] LogAppEvent " + logEvent + " value=" + valueToSum + Params(parameters));
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            Console.WriteLine("[Facebook] LogPurchase " + logPurchase + " " + currency + Params(parameters));
        }

        private static string Params(Dictionary<string, object> parameters)
        {
            return parameters == null ? string.Empty : string.Concat(parameters.Select(p => " " + p.Key + "=" + p.Value));
        }
    }
}

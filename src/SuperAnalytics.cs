#if UNITY_ANDROID || UNITY_IOS
#define OS_MOBILE
#endif

using System;
using System.Collections.Generic;
using Firebase.Analytics;
using Firebase.RemoteConfig;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class SuperAnalytics : MonoBehaviour {
    public const string EVENT_SHOW = "show";
    public const string EVENT_HIDE = "hide";
    public const string EVENT_KEY = "key";
    public const string EVENT_CLICK = "click";
    public const string EVENT_SOCIAL = "OnSocial";
    public const string EVENT_TRIGGER = "trigger";
    public const string EVENT_CHECKPOINT = "checkpoint";
    public const string EVENT_RESPAWN = "respawn";
    public const string EVENT_PURCHASE_FAIL = "purchase_fail";
    public const string EVENT_USER = "user";

    /// <summary>
    /// https://support.google.com/firebase/answer/6317510?hl=en&ref_topic=6317484
    /// reserved by Firebase Analytics
    /// </summary>

    public const string Firebase_ParameterAchievementID = "achievement_id";
    public const string Firebase_ParameterAdNetworkClickID = "aclid";
    public const string Firebase_ParameterCP1 = "cp1";
    public const string Firebase_ParameterCampaign = "campaign";
    public const string Firebase_ParameterCharacter = "character";
    public const string Firebase_ParameterContent = "content";
    public const string Firebase_ParameterContentType = "content_type";
    public const string Firebase_ParameterCoupon = "coupon";
    public const string Firebase_ParameterCurrency = "currency";
    public const string Firebase_ParameterDestination = "destination";
    public const string Firebase_ParameterEndDate = "end_date";
    public const string Firebase_ParameterFlightNumber = "flight_number";
    public const string Firebase_ParameterGroupID = "group_id";
    public const string Firebase_ParameterItemCategory = "item_category";
    public const string Firebase_ParameterItemID = "item_id";
    public const string Firebase_ParameterItemLocationID = "item_location_id";
    public const string Firebase_ParameterItemName = "item_name";
    public const string Firebase_ParameterLevel = "level";
    public const string Firebase_ParameterLocation = "location";
    public const string Firebase_ParameterMedium = "medium";
    public const string Firebase_ParameterNumberOfNights = "number_of_nights";
    public const string Firebase_ParameterNumberOfPassengers = "number_of_passengers";
    public const string Firebase_ParameterNumberOfRooms = "number_of_rooms";
    public const string Firebase_ParameterOrigin = "origin";
    public const string Firebase_ParameterPrice = "price";
    public const string Firebase_ParameterQuantity = "quantity";
    public const string Firebase_ParameterScore = "score";
    public const string Firebase_ParameterSearchTerm = "search_term";
    public const string Firebase_ParameterShipping = "shipping";
    public const string Firebase_ParameterSignUpMethod = "sign_up_method";
    public const string Firebase_ParameterSource = "source";
    public const string Firebase_ParameterStartDate = "start_date";
    public const string Firebase_ParameterTax = "tax";
    public const string Firebase_ParameterTerm = "term";
    public const string Firebase_ParameterTransactionID = "transaction_id";
    public const string Firebase_ParameterTravelClass = "travel_class";
    public const string Firebase_ParameterValue = "value";
    public const string Firebase_ParameterVirtualCurrencyName = "virtual_currency_name";
    public const string Firebase_Custom_ParameterGameObject = "game_object";
    public const string Firebase_Custom_ParameterMessage = "message";
    public const string Firebase_Custom_ParameterAction = "action";
    public const string Firebase_Custom_ParameterMethodName = "method_name";
    public const string Firebase_Custom_ParameterStackTrace = "stack_trace";
    public const string Firebase_Custom_ParameterFullException = "full_exception";
    public const string Firebase_Custom_ParameterBestScore = "best_score";
    public const string Firebase_Custom_ParameterTime = "time";
    public const string Firebase_Custom_ParameterBestTime = "best_time";
    public const string Firebase_Custom_ParameterCountOfDeaths = "count_of_deaths";
    public const string Firebase_Custom_ParameterBestCountOfDeaths = "best_count_of_deaths";
    public const string Firebase_Custom_ParameterStars = "stars";
    public const string Firebase_Custom_ParameterBestStars = "best_stars";
    public const string Firebase_Custom_ParameterCountOfRestartUsage = "count_of_restart_usage";
    public const string Firebase_Custom_ParameterRemoteConfigNotificationVersion = "remote_config_notif_ver";

    public const string Firebase_EventAddPaymentInfo = "add_payment_info";
    public const string Firebase_EventAddToCart = "add_to_cart";
    public const string Firebase_EventAddToWishlist = "add_to_wishlist";
    public const string Firebase_EventAppOpen = "app_open";
    public const string Firebase_EventBeginCheckout = "begin_checkout";
    public const string Firebase_EventCampaignDetails = "campaign_details";
    public const string Firebase_EventEarnVirtualCurrency = "earn_virtual_currency";
    public const string Firebase_EventEcommercePurchase = "ecommerce_purchase";
    public const string Firebase_EventGenerateLead = "generate_lead";
    public const string Firebase_EventJoinGroup = "join_group";
    public const string Firebase_EventLevelUp = "level_up";
    public const string Firebase_EventLogin = "login";
    public const string Firebase_EventPostScore = "post_score";
    public const string Firebase_EventPresentOffer = "present_offer";
    public const string Firebase_EventPurchaseRefund = "purchase_refund";
    public const string Firebase_EventSearch = "search";
    public const string Firebase_EventSelectContent = "select_content";
    public const string Firebase_EventShare = "share";
    public const string Firebase_EventSignUp = "sign_up";
    public const string Firebase_EventSpendVirtualCurrency = "spend_virtual_currency";
    public const string Firebase_EventTutorialBegin = "tutorial_begin";
    public const string Firebase_EventTutorialComplete = "tutorial_complete";
    public const string Firebase_EventUnlockAchievement = "unlock_achievement";
    public const string Firebase_EventViewItem = "view_item";
    public const string Firebase_EventViewItemList = "view_item_list";
    public const string Firebase_EventViewSearchResults = "view_search_results";
    public const string Firebase_Custom_EventError = "c_error";
    public const string Firebase_Custom_EventScreenOpen = "screen_open";
    public const string Firebase_Custom_EventLevelStart = "level_start";
    public const string Firebase_Custom_EventLevelComplete = "level_complet";
    public const string Firebase_Custom_EventEcommercePurchaseFail = "ecommerce_purchase_fail";
    public const string Firebase_Custom_EventEcommerceConsumeFail = "ecommerce_consume_fail";
    public const string Firebase_Custom_EventEcommerceConsumeSuccess = "ecommerce_consume_success";
    public const string Firebase_Custom_EventVideoAdRewarded = "video_ad_rewarded";
    public const string Firebase_Custom_EventVideoAdRewardedFail = "video_ad_rewarded_fail";
    public const string Firebase_Custom_EventVideoAdClosed = "video_ad_closed";
    public const string Firebase_Custom_EventVideoAdLeftApplication = "video_ad_left_app";
    public const string Firebase_Custom_EventInterstitialShown = "interstitial_shown";
    public const string Firebase_Custom_EventInterstitialClosed = "interstitial_closed";
    public const string Firebase_Custom_EventInterstitialClicked = "interstitial_clicked";
    public const string Firebase_Custom_EventSkippableVideoAdShown = "skippable_video_shown";
    public const string Firebase_Custom_EventSkippableVideoAdClosed = "skippable_video_closed";
    public const string Firebase_Custom_EventSkippableVideoAdFinished = "skippable_video_finished";
    public const string Firebase_Custom_EventNonSkippableVideoAdShown = "non_skippable_video_shown";
    public const string Firebase_Custom_EventNonSkippableVideoAdClosed = "non_skippable_video_closed";
    public const string Firebase_Custom_EventNonSkippableVideoAdFinished = "non_skippable_video_finished";

    private const int GA_MODULES_LIMIT = 5;
    private const int GA_MODULE_LENGHT_LIMIT = 32;

    public static string SceneName { get { return SceneManager.GetActiveScene().name; } }
    public static string Version {
        get {
            var buildVersion = Application.version.Replace("v", string.Empty);
            var index = buildVersion.IndexOf('-');
            if (index > 0) {
                buildVersion = buildVersion.Substring(0,index);
            }
            return buildVersion;
        }
    }

    protected virtual void Awake() {
    }
    protected virtual void Start() {    
    }

    protected void AnalyticsLogError(string message) {
        SuperAnalytics.AnalyticsLogError(gameObject, message);
    }
    public static void AnalyticsLogError(GameObject gObject, string message, Exception e = null) {
        if (!Application.isEditor) {
            var event_action = AddIfExistPair(gObject.name, message);
#if OS_MOBILE
            try {
                Parameter[] pms;
                if (e == null) {
                    pms = new Parameter[] {
                        new Parameter(FirebaseAnalytics.ParameterLevel, FATrim(SceneName)),
                        new Parameter(Firebase_Custom_ParameterGameObject,FATrim(gObject.name)),
                        new Parameter(Firebase_Custom_ParameterMessage, FATrim(message))

                    };
                } else {
                    pms = new Parameter[] {
                        new Parameter(FirebaseAnalytics.ParameterLevel, FATrim(SceneName)),
                        new Parameter(Firebase_Custom_ParameterGameObject,FATrim(gObject.name)),
                        new Parameter(Firebase_Custom_ParameterMessage,FATrim(message)),
                        new Parameter(Firebase_Custom_ParameterFullException,FATrim(e.StackTrace))
                    };
                }
                FirebaseAnalytics.LogEvent(Firebase_Custom_EventError, pms);
            }
            catch (Exception ex) {
                AnalyticsError(ex);
            }
#endif
        }
    }
    protected void AnalyticsLogEvent(string c_event, string action, int value = -1) {
        SuperAnalytics.AnalyticsLogEvent(this.gameObject, c_event, action, value);
    }
    public static void AnalyticsLogEvent(GameObject gObject, string c_event, string action, IDictionary<string, object> additionalParams) {
        SuperAnalytics.AnalyticsLogEvent(gObject, c_event, action, -1, additionalParams);
    }
    public static void AnalyticsLogEvent(GameObject gObject, string c_event, string action = "none", int value = -1, IDictionary<string, object> additionalParams = null) {
        if (action == null) {
            action = "none";
        }
        string gaEvent = GATrim(AddIfExist(new string[] { c_event.Replace(gObject.name, string.Empty), gObject.name, ("none" == action) ? null : action, SceneName }));
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add(Firebase_ParameterLevel, FATrim(SceneName));
        parameters.Add(Firebase_Custom_ParameterGameObject, FATrim(gObject.name));
        if (additionalParams != null) {
            foreach (var key in additionalParams.Keys) {
                parameters[key] = additionalParams[key];
            }
        }
        if (value != -1) {
            parameters[Firebase_ParameterValue] = value;
        }
        if (!string.IsNullOrEmpty(action) && "none" != action) {
            parameters[Firebase_Custom_ParameterAction] = FATrim(action);
        }
#if OS_MOBILE
        try {
            FirebaseAnalytics.LogEvent(FATrim(c_event), ConvertToParameters(parameters));
        }
        catch (Exception e) {
            AnalyticsError(e);
        }
        Initializer.InitFB(() => {
            if (value != -1) {
                FB.LogAppEvent(FBTrim(c_event), value,parameters);
            } else {
                FB.LogAppEvent(FBTrim(c_event), 0f, parameters);
            }
        });
#endif
    }
    public static void AnalyticsLogAd(string eventName, string ID) {
#if OS_MOBILE
        try {
            Dictionary<string, object> parameters = new Dictionary<string, object> {
                    { Firebase_ParameterLevel, SuperAnalytics.FATrim(SceneName) },
                    { Firebase_ParameterAdNetworkClickID, SuperAnalytics.FATrim(ID) }
                };
            FirebaseAnalytics.LogEvent(eventName, ConvertToParameters(parameters));
            Initializer.InitFB(() => {
                FB.LogAppEvent(eventName, 0f, parameters);
            });
        }
        catch (Exception e) {
            AnalyticsError(e);
        }
#endif
    }
    public static void AnalyticsLogPurchase(UM_PurchaseResult result) {
        if (result == null) {
            return;
        }
        bool isValid = result.product != null && !string.IsNullOrEmpty(result.product.id);
        try {

            if (isValid) {
                var event_type = result.isSuccess ? Firebase_EventEcommercePurchase : Firebase_Custom_EventEcommercePurchaseFail;
                Dictionary<string, object> parameters = new Dictionary<string, object> {
                    { Firebase_ParameterLevel, FATrim(SceneName) },
                    { Firebase_ParameterItemID, FATrim(result.product.id)},
                    { Firebase_ParameterItemName, FATrim(result.product.DisplayName)},
                    { Firebase_ParameterCurrency, FATrim(result.product.CurrencyCode)},
                    { Firebase_ParameterTransactionID, FATrim(result.TransactionId) },
                    { Firebase_ParameterPrice, result.product.ActualPriceValue }
                };
#if OS_MOBILE
                    FirebaseAnalytics.LogEvent(event_type, ConvertToParameters(parameters));
#endif
            }
        }
        catch (Exception e) {
            AnalyticsError(e);
        }
        if (result.isSuccess && isValid) {
            try {
                //https://support.appodeal.com/hc/en-us/articles/115003432885-Integrating-In-app-Purchase-monitoring
                AppodealAds.Unity.Api.Appodeal.trackInAppPurchase(result.product.ActualPriceValue,result.product.CurrencyCode);
            } catch (Exception e) {
                AnalyticsError(e);
            }
            Initializer.InitFB(() => {
                FB.LogPurchase((float)result.product.ActualPriceValue, result.product.CurrencyCode);
            });
        }
    }
    public static void AnalyticsLogEarnVirtualCurrency(int coins) {
        if (coins == 0) {
            return;
        }
#if OS_MOBILE
        try {
            var event_type = Firebase_EventEarnVirtualCurrency;
            Dictionary<string, object> parameters = new Dictionary<string, object> {
                    { Firebase_ParameterLevel, FATrim(SceneName) },
                    { Firebase_ParameterValue, coins },
                    { Firebase_ParameterVirtualCurrencyName, "coins" }
                };
            FirebaseAnalytics.LogEvent(event_type, ConvertToParameters(parameters));
        } catch (Exception ex) {
            AnalyticsError(ex);
        }
#endif
    }
    public static void SetProfile(UserProfile profile) {
        if (!string.IsNullOrEmpty(profile.fb_id)) {
            FirebaseAnalytics.SetUserId(profile.fb_id);
        }
        if (!string.IsNullOrEmpty(profile.firstName)) {
            FirebaseAnalytics.SetUserProperty("first_name", profile.firstName);
        }
        if (!string.IsNullOrEmpty(profile.lastName)) {
            FirebaseAnalytics.SetUserProperty("last_name", profile.lastName);
        }
        if (!string.IsNullOrEmpty(profile.gender)) {
            FirebaseAnalytics.SetUserProperty("gender", profile.gender);
        }
        if (!string.IsNullOrEmpty(profile.email)) {
            FirebaseAnalytics.SetUserProperty("email", profile.email);
        }
        if (!string.IsNullOrEmpty(profile.birthday)) {
            FirebaseAnalytics.SetUserProperty("birthday", profile.birthday);
        }
    }

    private static string AddIfExistPair(string str1, string str2, string separator = ":") {
        bool str1Exist = !string.IsNullOrEmpty(str1);
        bool str2Exist = !string.IsNullOrEmpty(str2);
        if (str1Exist) {
            return str1 + ((str2Exist) ? (separator + str2) : string.Empty);
        } else if (str2Exist) {
            return str2 + ((str1Exist) ? (separator + str1) : string.Empty);
        } else {
            return string.Empty;
        }
    }

    private static string AddIfExist(string[] strs, string separator = ":") {
        string output = strs[0];
        for (int i = 1; i < strs.Length; i++) {
            output = AddIfExistPair(output, strs[i],separator);
        }
        return output;
    }

    protected static void AnalyticsError(Exception e) {
        var error = "ANALYTICS ERROR(" + SceneName + "):" + e;
        Debug.LogError(error);
#if OS_MOBILE
        try {
            Dictionary<string, object> parameters = new Dictionary<string, object> {
                    { Firebase_ParameterLevel, FATrim(SceneName) },
                    { Firebase_Custom_ParameterFullException, FATrim(error) },
                    { Firebase_Custom_ParameterMessage, FATrim(e.Message) },
                    { Firebase_Custom_ParameterStackTrace, FATrim(e.StackTrace) },
                    { Firebase_Custom_ParameterMethodName, FATrim(e.TargetSite.Name) }
                };
            FirebaseAnalytics.LogEvent(FATrim(SuperAnalytics.Firebase_Custom_EventError), ConvertToParameters(parameters));
        }
        catch (Exception dee) {
            var deepError = "DEEP ANALYTICS ERROR(" + SceneName + "):" + dee + ":DIVIDER:" + error;
            Debug.LogError(deepError);
        }
#endif
    }
    public static string GATrim(string str) {
        if(str == null) {
            return string.Empty;
        }
        //Each event, design parameter, user property are limited to 32 characters for naming.
        str = str.Replace(" ", "_").Replace("[", "(").Replace("]", ")").Trim();
        var modules = str.Split(':');
        if(modules.Length == 0) {
            return str;
        }
        if (modules.Length > GA_MODULES_LIMIT) {
            Debug.LogError("SuperAnalytics: Such long event to GameAnalytics. Modules:" + modules.Length);
            Debug.LogError(str);
        }
        foreach (var module in modules) {
            if (module.Length > GA_MODULE_LENGHT_LIMIT) {
                Debug.LogError("SuperAnalytics: Such long event to GameAnalytics. Module length:" + module.Length);
                Debug.LogError(str);
            }
        }
        return str;
    }
    public static string FATrim(string str) {
        if (str == null) {
            return string.Empty;
        }
        //Each event, design parameter, user property are limited to 32 characters for naming.
        //In Unity Analytics all event_param keys must match regex: ^[a-zA-Z][a-zA-Z0-9_]*$
        //For firebase all event_param keys must match regex: ^[a-zA-Z][a-zA-Z0-9_]*$
        return str.Replace(" ", "_").Replace("[", "_").Replace("]", "_").Replace("(", "_").Replace(")", "_").Replace("-", "_").Replace(":", "_").Replace("__", "_").Replace("__", "_").Trim(); ;
    }
    public static string FBTrim(string str) {
        return FATrim(str);
    }
    public static Parameter[] ConvertToParameters(Dictionary<string, object> dictionary) {
        Parameter[] parameters = new Parameter[dictionary.Keys.Count];
        int i = 0;
        foreach (string key in dictionary.Keys) {
            object value = dictionary[key];
            if (value is int || value is long) {
                parameters[i++] = new Parameter(key, Convert.ToInt64(value));
            } else if (value is float || value is double) {
                parameters[i++] = new Parameter(key, Convert.ToDouble(value));
            } else {
                parameters[i++] = new Parameter(key, value.ToString());
            }
        }
        return parameters;
    }
}

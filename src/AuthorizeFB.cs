/*
 * Shows a Facebook login prompt only to players with no login and no saved profile, then fetches
 * and saves the user's profile after a successful login. Awake initialises the SDK if needed and
 * hides this object when already logged in or when the stored profile has an id. Auth starts the
 * login. Callback reports the outcome through analytics and the UnityEvents, and a successful
 * login continues into the Graph request.
 */
using UnityEngine;
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine.Events;

public class AuthorizeFB : MonoBehaviour
{
    public UnityEvent onAuth;
    public UnityEvent onAuthFail;

    void Awake ()
    {
        if(!FB.IsInitialized)
        {
            FB.Init(null, null, null);
        }

        UserProfile profile = UserProfile.LoadMe();
        
        if(FB.IsLoggedIn || (profile != null && profile.IsDataOk))
        {
            gameObject.SetActive(false);
        }
    }
    
    public  void Auth()
    {        
        FB.LogInWithReadPermissions(new List<string>(){ "email", "public_profile" }, Callback);
    }

    void Callback(ILoginResult result)
    {
        if(FB.IsLoggedIn) 
        {
            gameObject.AnalyticsLogEvent("login", "fb_login");

            if(onAuth != null)
            {
                onAuth.Invoke();
            }

            FetchFBProfile();
    

        }
        else
        {
            AnalyticsLogErrorCallback(result, "fb_login");
            // fail
            if(onAuthFail != null)
            {
                onAuthFail.Invoke();
            }
        }
    }

    void AnalyticsLogErrorCallback(IResult result, string action)
    {
        // Logs only when there is an error text or a cancellation. An error becomes action plus
        // "_cancelled" or "_error", with the message attached. A plain cancel becomes action plus
        // "_cancelled". A clean result logs nothing.
        bool error = !string.IsNullOrEmpty(result.Error);
        
        if(error)
        {
            gameObject.AnalyticsLogEvent("c_error", 
                                         action + (result.Cancelled ? "_cancelled":"_error"), 
                                         new Dictionary<string, object>(){ {"message", result.Error} });
        }
        else if(result.Cancelled)
        {
            gameObject.AnalyticsLogEvent("c_error", action + "_cancelled");
        }
    }
    
    void FetchFBProfile()
    {        
        if(FB.IsLoggedIn)
        {
            // Requests every field in UserProfile.FBKeys.ALL, joined by commas, so the UserProfile
            // constructor can find those keys in the result.
            FB.API( "/me?fields=" +  string.Join(",",  UserProfile.FBKeys.ALL), 
                   HttpMethod.GET, FetchProfileCallback, new Dictionary<string, string>());        
        }
    }
    

    void FetchProfileCallback(IGraphResult result)
    {
        AnalyticsLogErrorCallback(result, "fb_get_user_data");
        
        // The profile is built and saved whatever the outcome logged above; Save only passes it on
        // when an id came back.
        UserProfile profile = new UserProfile(result);
        profile.Save();


    }
}

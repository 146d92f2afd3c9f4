/*
 * Shares the player's score for the current scene, either as a Facebook link post or as a
 * screenshot through the native share sheet or Twitter. Share starts a coroutine that fills a
 * localized template with the score text and the quoted scene name, then picks the route from
 * type.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;
using I2.Loc;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using Project.Template;

public class ImageShare : MonoBehaviour {
    public enum Type
    {
        Any,
        Facebook,
        Twitter
    }

    public Type type;
    public Text score;
    const string CAPTION_KEY = "SHARE_LEVEL_SCORE_CAPTION";
    const string MESSAGE_KEY = "SHARE_LEVEL_SCORE_MESSAGE";
    public const string LINK = "http://www.studio.example";
    public const string LOGO_LINK = "http://www.studio.example/assets/images/studio-logo.jpg";
    void Start ()
    {
        if(score == null)
        {
            gameObject.LogError("score is null");
        }
    }

    public void Share()
    {
        StartCoroutine(AsyncTask());
    }

  
    IEnumerator AsyncTask()
    {
        string caption = LocalizationManager.GetTermTranslation(CAPTION_KEY);
        string message = LocalizationManager.GetTermTranslation(MESSAGE_KEY);
        // The template takes three arguments: the score, the quoted scene name and a link. The
        // Facebook text leaves the link empty because LINK goes separately as ShareLink's first
        // argument; the other text carries LINK inline.
        string facebookMessage = string.Format(message,
                                               score.text,
                                               "'"+SceneManager.GetActiveScene().name+"'", string.Empty);
        message = string.Format(message,
                                score.text,
                                "'"+SceneManager.GetActiveScene().name+"'", LINK);

        if(type == Type.Facebook)
        {
            FB.ShareLink(new Uri(LINK), caption, facebookMessage, new Uri(LOGO_LINK));
        }
        else
        {
            // Waiting for the end of the frame lets rendering finish, so ReadPixels copies the
            // completed screen into a texture of the screen's size.
            yield return new WaitForEndOfFrame();
            
            Texture2D cameraImage = new Texture2D(Screen.width, Screen.height);


            cameraImage.ReadPixels(new Rect(0,0,Screen.width, Screen.height), 0,0);
            cameraImage.Apply();
            
            // Type.Facebook never reaches here. Any opens the share sheet with a localized title,
            // and Twitter posts the text and image directly.
            if(type == Type.Any)
            {
                UM_ShareUtility.ShareMedia(LocalizationManager.GetTermTranslation("UI_TEXT_SHARE"), 
                                           message, cameraImage);
            }
            if(type == Type.Twitter)
            {
                UM_ShareUtility.TwitterShare(message, cameraImage);
            }
        }
        yield return 0; 
        
    } 
}

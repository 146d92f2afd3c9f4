/*
 * Stores a per-scene unlock time in PlayerPrefs as a DateTime string, and answers lock queries by
 * comparing it with DateTime.Now.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelLocker : MonoBehaviour
{
    private const string UNLOCK_TIME_KEY = "level_unlock_time_";

    private DateTime unlockTime;
    
    private int Cooldown
    {
        // Returns the bonus table's cooldown in seconds for the active scene, or 0 for scenes that
        // are not bonus levels.
        get
        {
            var sceneName = SceneManager.GetActiveScene().name;
            
            if (Levels.BONUS_LEVELS.ContainsKey(sceneName))
            {
                return Levels.BONUS_LEVELS[sceneName].cooldown;
            }

            return 0;
        }
    }

    private static string UnlockTimeKey(string sceneName)
    {
        return UNLOCK_TIME_KEY + sceneName;
    }
    
    public static DateTime GetUnlockTime(string sceneName)
    {
        var key = UnlockTimeKey(sceneName);
        // A missing key defaults to 100 seconds in the past, so levels that were never locked
        // count as unlocked. Parsing uses the same current-culture format that ToString wrote.
        var stringValue = PlayerPrefs.GetString(key, DateTime.Now.AddSeconds(-100).ToString());
        return DateTime.Parse(stringValue);
    }

    public static TimeSpan GetLockDuration(string sceneName)
    {
        // Positive while the level is locked, and negative once it is unlocked.
        return GetUnlockTime(sceneName) - DateTime.Now;
    }

    public static bool IsLocked(string sceneName)
    {
        return GetUnlockTime(sceneName) > DateTime.Now;
    }

    public void Lock()
    {
        var sceneName = SceneManager.GetActiveScene().name;

        var key = UnlockTimeKey(sceneName);
        // For example, Lorsaya's 1800-second cooldown stores now + 30 minutes, and a notification
        // is registered for the same delay.
        var unlockTime = DateTime.Now.AddSeconds(Cooldown);
        PlayerPrefs.SetString(key, unlockTime.ToString());
        
        LocalNotificationInitializer.RegisterBonusLevelNotification(SceneManager.GetActiveScene().name, Cooldown);
    }
}

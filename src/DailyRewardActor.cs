/*
 * Daily reward dialog. Refresh opens the dialog when the stored last-claim date is not today.
 * Claiming either the free reward or the rewarded-video reward stores the current time and closes
 * the dialog. Start reads both reward amounts from remote config and writes them into the button
 * labels and the rewarded video component.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using System;
using Firebase.RemoteConfig;

[RequireComponent(typeof(Dialog))]
public class DailyRewardActor : MonoBehaviour
{
    private const string KEY = "last_daily_reward_receive_date";
    private const string KEY_FIRST_CHECK = "first_daily_reward_check_date";
    public AnalyticsButton getReward;
    public AnalyticsButton getAdReward;
    public AdAppodealRewardedVideo rewardedVideo;
    public Text receivedDialogText;
    Dialog m_dialog;
    int coinsReward;
    int coinsAdReward;

    /// <summary>
    /// Lazily cached. RequireComponent makes sure a Dialog exists on this object.
    /// </summary>
    Dialog dialog
    {
        get
        {
            if (m_dialog == null) m_dialog = GetComponent<Dialog>();
            return m_dialog;
        }
    }

    /// <summary>
    /// On the very first call, stores the current time as the first check. A player who has never
    /// claimed is then treated as having claimed on that day.
    /// </summary>
    DateTime FirstCheckingTime()
    {
        if (PlayerPrefs.HasKey(KEY_FIRST_CHECK))
        {
            return DateTime.Parse(PlayerPrefs.GetString(KEY_FIRST_CHECK));
        }
        else
        {
            PlayerPrefs.SetString(KEY_FIRST_CHECK, DateTime.Now.ToString());
            return DateTime.Now;
        }
    }

    void Start()
    {
        FirebaseInit.InitRemoteConfig();
        coinsReward = (int) FirebaseRemoteConfig.GetValue(MonetizationConfigs.DAILY_REWARD).LongValue;
        coinsAdReward = (int) FirebaseRemoteConfig.GetValue(MonetizationConfigs.DAILY_REWARD_AD).LongValue;
        var buttonText = LocalizationManager.GetTermTranslation ("UI_DIALOG_DAILY_REWARD_GET_COINS");
        getReward.GetComponentInChildren<Text>().text = string.Format(buttonText, coinsReward);
        getAdReward.GetComponentInChildren<Text>().text = string.Format(buttonText, coinsAdReward);
        rewardedVideo.rewardCoins = coinsAdReward;

        var adRewardedVideo = GetComponentInChildren<AdAppodealRewardedVideo>();
        // The ad coins are credited by AdAppodealRewardedVideo itself, so this handler only sets
        // the text and closes the dialog. The free button below credits the Wallet directly.
        adRewardedVideo.onFinished.AddListener(() =>
        {
            receivedDialogText.text = IncreaseMoney.ReceivedText(coinsAdReward);
            OnRewardReceived();
        });
        getReward.onClick.AddListener(() =>
        {
            receivedDialogText.text = IncreaseMoney.ReceivedText(coinsReward);
            Wallet.AddCoins(coinsReward);
            OnRewardReceived();
        });
    }

    public void Refresh()
    {
        // Example: with no claim yet and a first check made yesterday, the date is yesterday,
        // which differs from today, so the dialog opens. A first check made today keeps it closed
        // until the next day.
        var str = PlayerPrefs.GetString(KEY, FirstCheckingTime().ToString());
        var lastCheckTime = DateTime.Parse(str);

        if (lastCheckTime.Date != DateTime.Now.Date) OnActivate();
    }

    void OnActivate()
    {
        dialog.Open();
    }

    public void OnRewardReceived()
    {
        PlayerPrefs.SetString(KEY, DateTime.Now.ToString());
        dialog.Close();
    }
}

/*
 * Sells a chapter unlock for coins. The price comes from Firebase Remote Config at Start, and the
 * locked flag is kept in PlayerPrefs. Start fires onLoadUnlocked if the chapter is already
 * unlocked, or onLevelDone if it is still locked but previousLevel is finished. UnlockRequest
 * reports whether the wallet covers the price, and the button set up by
 * SetBuyRequestPositiveButtonAction performs the purchase.
 */
using Firebase.RemoteConfig;
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ChapterUnlocker : MonoBehaviour
{
    public string KEY;
    public string KEY_OBFUSCATED;

    public Level previousLevel;

    private int price;

    public UnityEvent onUnlockRequest;

    public UnityEvent onLoadUnlocked;
    public UnityEvent onUnlock;

    public UnityEvent onEnoughCoins;
    public UnityEvent onNotEnoughCoins;

    [Space]
    public UnityEvent onLevelDone;

    void Start()
    {
        FirebaseInit.InitRemoteConfig();
        
        // The remote long value is cast down to int.
        price = (int)FirebaseRemoteConfig.GetValue(MonetizationConfigs.CHAPTER_II_PRICE).LongValue;

        if (IsLocked())
        {
            if (previousLevel.IsDone())
            {
                onLevelDone?.Invoke();
            }
        }
        else
        {
            onLoadUnlocked?.Invoke();
        }
    }

    public void UnlockRequest()
    {
        // Exactly one of the coin events fires, then onUnlockRequest always fires.
        bool enoughCoins = Wallet.Coins >= price;

        if (!enoughCoins)
        {
            onNotEnoughCoins?.Invoke();
        }
        
        if (enoughCoins)
        {
            onEnoughCoins?.Invoke();
        }
        
        onUnlockRequest?.Invoke();
    }

    private void Refresh()
    {
        if (!IsLocked())
        {
            onUnlock?.Invoke();
        }
    }

    public void SetConfirmNegativeButtonText(Text text)
    {
        text.text = LocalizationManager.GetTermTranslation("UI_TEXT_NO");
    }
    
    public void SetConfirmPositiveButtonText(Text text)
    {
        // The yes label followed by the formatted price in parentheses.
        text.text = LocalizationManager.GetTermTranslation("UI_TEXT_YES") + $" ({TextUtils.Coins(price)})";
    }

    public void SetReceivedText(Text text)
    {
        text.text = LocalizationManager.GetTermTranslation("UI_DIALOG_RECEIVED_CHAPTER");
    }

    public void SetBuyRequestPositiveButtonAction(AnalyticsButton button)
    {
        // Earlier listeners are cleared so a reused button runs only Unlock, without stacking
        // handlers.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(Unlock);        
    }

    private void Unlock()
    {
        // A negative amount deducts the price.
        Wallet.AddCoins(-price);
        SetLocked(false);

        onUnlock?.Invoke();
    }

    private bool IsLocked()
    {
        // A missing entry reads as 1, so the chapter stays locked until SetLocked(false) stores 0.
        return PlayerPrefs.GetInt(KEY_OBFUSCATED, 1) == 1;
    }

    private void SetLocked(bool value)
    {
        PlayerPrefs.SetInt(KEY_OBFUSCATED, value ? 1 : 0);
    }
}

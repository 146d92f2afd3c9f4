/*
 * A store entry where the player picks a quantity from 1 to 10 and pays for it with Wallet coins.
 * Subclasses supply the price for the current quantity and the purchase effect. Every quantity
 * change reruns UpdateUI, which fires the enough or not-enough event and refreshes both labels.
 * BuyRequest raises the confirmation event only when the player can afford it, and Buy checks the
 * balance again before charging.
 */
using Project.Template;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using I2.Loc;

public abstract class BoostStoreItem : MonoBehaviour
{
    const int MAX = 10;
    const int MIN = 1;

    public Text count;
    public Text price;

    [Space]
    public UnityEvent onBuyRequest;

    [Space]
    public UnityEvent onBuy;

    [Space]
    public UnityEvent onEnoughMoney;
    [Space]
    public UnityEvent onNotEnoughMoney;

    /// <summary>
    /// Increase and Decrease keep this within MIN..MAX, and each purchase resets it to MIN.
    /// </summary>
    protected int CurrentCount { get; private set; }

    protected abstract int CalcPrice();

    protected abstract void OnBought();

    protected virtual void Awake()
    {
        CurrentCount = MIN;
        UpdateUI();
    }

    public void Increase()
    {
        CurrentCount = Mathf.Min(MAX, CurrentCount + 1);
        UpdateUI();
    }

    public void Decrease()
    {
        CurrentCount = Mathf.Max(MIN, CurrentCount - 1);
        UpdateUI();
    }

    void UpdateUI()
    {
        // Exactly one of the two money events fires on each refresh; a price equal to the balance
        // counts as enough.
        int needCoins = CalcPrice();

        if (needCoins > Wallet.Coins)
        {
            if (onNotEnoughMoney != null)
            {
                onNotEnoughMoney.Invoke();
            }
        }
        else
        {
            if (onEnoughMoney != null)
            {
                onEnoughMoney.Invoke();
            }
        }

        count.text = string.Empty + CurrentCount;
        price.text = TextUtils.Coins(CalcPrice());
    }

    public void Buy()
    {
        int needCoins = CalcPrice();

        if (needCoins <= Wallet.Coins)
        {
            if (onBuy != null)
            {
                onBuy.Invoke();
            }

            // OnBought runs before the reset, so subclasses still see the purchased quantity.
            // needCoins was read earlier, so the charge also matches it: 3 slow-motion boosts cost
            // 600 even though the count then drops to 1.
            OnBought();

            CurrentCount = MIN;

            Wallet.AddCoins(-needCoins);
            UpdateUI();
        }
        else
        {
            gameObject.LogError("Buy. Not enough coins!");
        }
    }

    public void BuyRequest()
    {
        int needCoins = CalcPrice();

        if (needCoins <= Wallet.Coins)
        {
            if (onBuyRequest != null)
            {
                onBuyRequest.Invoke();
            }
        }
        else
        {
            gameObject.LogError("BuyRequest. Not enough coins!");
        }
    }

    public void SetReceiveCountText(Text text)
    {
        text.text = string.Empty + CurrentCount;
    }

    public abstract void SetReceiveTitleText(Text text);

    public void SetBuyRequestPositiveButtonText(Text text)
    {
        text.text = LocalizationManager.GetTermTranslation("UI_TEXT_YES") + string.Format("({0})", TextUtils.Coins(CalcPrice()));
    }

    public void SetBuyRequestNegativeButtonText(Text text)
    {
        text.text = LocalizationManager.GetTermTranslation("UI_TEXT_NO");
    }

    public void SetBuyRequestPositiveButtonAction(AnalyticsButton button)
    {
        // Clearing first keeps repeated dialog openings from stacking several Buy listeners on the
        // button.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(Buy);
    }
}

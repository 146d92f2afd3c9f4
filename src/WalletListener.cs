/*
 * Invokes onLessThan whenever a wallet change leaves coins below lessThan. With triggerOnceAtAll
 * set, it stops after the first time, remembered in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.Events;

public class WalletListener : MonoBehaviour
{
    public UnityEvent onLessThan;

    public int lessThan = 300;

    void Start()
    {
        Wallet.onChanged += OnChanged;
    }

    void OnDestroy()
    {
        Wallet.onChanged -= OnChanged;
    }

    void OnChanged(int coins)
    {
        if (triggerOnceAtAll)
        {
            bool executed = PlayerPrefs.GetInt(uniqueKey, 0) == 1;
            if (executed)
                return;
        }

        if (coins < lessThan && onLessThan != null)
        {
            if (onLessThan != null)
            {
                onLessThan.Invoke();
            }

            // The flag is written even when triggerOnceAtAll is off. Listeners that keep the
            // default uniqueKey share it.
            PlayerPrefs.SetInt(uniqueKey, 1);
        }
    }

    [Space]
    public bool triggerOnceAtAll = true;

    public string uniqueKey = "wallet_listener_key";
}

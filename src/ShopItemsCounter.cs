/*
 * Shows a count derived from the coin balance, refreshed every second, with the circle colored
 * when it is nonzero.
 */
using Project.Template;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;

[RequireComponent(typeof(Text))]
public class ShopItemsCounter : MonoBehaviour
{
    public Image circle;
    public Color empty = Color.black;
    public Color exists = Color.red;
    Text text;
    void Start()
    {
        text = GetComponent<Text>();

        Observable.Interval(TimeSpan.FromSeconds(1)).Subscribe(UpdateText).AddTo(gameObject);

        UpdateText(0);
    }

    void UpdateText(long period)
    {
        if (text == null)
        {
            gameObject.LogError("Text is null");
            return;
        }

        // Integer division: 750 coins give 2 and 299 give 0.
        int countShopItems = Wallet.Coins / 300;

        circle.color = countShopItems > 0 ? exists : empty;

        text.text = string.Empty + countShopItems;
    }
}

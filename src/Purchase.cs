/*
 * Sells or grants coin packs from a UI button. Buy credits the free and login packs at once. Every
 * other item goes to the in-app purchase client with its enum name as the product id. The result
 * comes back through OnPurchaseFlowFinishedAction, which credits the Wallet and raises onSuccess
 * or onFailed. Start fills in the amount label and the store price label.
 */
using System;
using System.ComponentModel;
using Facebook.Unity;
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Purchase : MonoBehaviour
{
	public enum Item
	{
		[Description("Coins Free")]
		coins_free,
		[Description("Coins Small Pack")]
		coins_small_pack,
		[Description("Coins Normal Pack")]
		coins_normal_pack,
		[Description("Coins Medium Pack")]
		coins_medium_pack,
		[Description("Coins Large Pack")]
		coins_large_pack,
		[Description("Coins Extra Large Pack")]
		coins_extra_large_pack,
		[Description("Coins Small Pack")]
		coins_fb_login
	}

	private const string PURCHASER_KEY = "qsda82jd2yhda21";

	public UnityEvent onSuccess;

	public UnityEvent onFailed;

	public Item item;

	public Text coins;

	public Text buy;

	/// <summary>
	/// True once any store purchase has succeeded on this device; the flag is kept in PlayerPrefs
	/// under the key above.
	/// </summary>
	public static bool IsUserPurchaser()
	{
		return PlayerPrefs.GetInt("qsda82jd2yhda21", 0) == 1;
	}

	private static void SetUserPurchaser()
	{
		PlayerPrefs.SetInt("qsda82jd2yhda21", 1);
	}

	public void Buy()
	{
		if (item == Item.coins_free)
		{
			Wallet.AddCoins(GetCoins());
			if (onSuccess != null)
			{
				onSuccess.Invoke();
			}
		}
		else if (item == Item.coins_fb_login)
		{
			Wallet.AddCoins(GetCoins());
			if (onSuccess != null)
			{
				onSuccess.Invoke();
			}
		}
		else
		{
			// Subscribes before starting the purchase so the result isn't missed; the handler
			// unsubscribes itself only when a result matches this item.
			UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
			UM_InAppPurchaseManager.Client.Purchase(GetStringItem());
		}
	}

	private void Start()
	{
		coins.text = TextUtils.Coins(GetCoins());
		UM_InAppProduct productById = UM_InAppPurchaseManager.GetProductById(GetStringItem());
		if (buy != null && productById != null)
		{
			buy.text = productById.LocalizedPrice;
		}
	}

	private string GetStringItem()
	{
		// G gives the member name, e.g. coins_small_pack, which is used as the store product id.
		return item.ToString("G");
	}

	private void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
	{
		// Results for other items are ignored, and the handler stays subscribed until its own
		// result arrives.
		if (GetStringItem().Equals(result.product.id))
		{
			UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;
			SuperAnalytics.AnalyticsLogPurchase(result);
			if (result.isSuccess)
			{
				SetUserPurchaser();
				Wallet.AddCoins(GetCoins());
				if (onSuccess != null)
				{
					onSuccess.Invoke();
				}
			}
			else if (onFailed != null)
			{
				onFailed.Invoke();
			}
		}
	}

	public void SetReceivedText(Text text)
	{
		text.text = string.Format(LocalizationManager.GetTermTranslation("UI_DIALOG_RECEIVED_COINS"), TextUtils.Coins(GetCoins()));
	}

	public int GetCoins()
	{
		if (item == Item.coins_free)
		{
			return 400;
		}
		if (item == Item.coins_fb_login)
		{
			return 600;
		}
		if (item == Item.coins_small_pack)
		{
			return 8000;
		}
		if (item == Item.coins_normal_pack)
		{
			return 20000;
		}
		if (item == Item.coins_medium_pack)
		{
			return 40000;
		}
		if (item == Item.coins_large_pack)
		{
			return 80000;
		}
		if (item == Item.coins_extra_large_pack)
		{
			return 200000;
		}
		// Returns -1 for any item without a listed amount.
		return -1;
	}
}

/*
 * Static coin balance stored in PlayerPrefs and read lazily on first access. Each change made
 * through AddCoins or RemoveCoins is saved at once, reported to analytics and announced through
 * onChanged.
 */
using UnityEngine;

public class Wallet
{
	public delegate void OnChanged(int coins);

	private const string KEY = "adjwiruajwheisasw";

	private const int NOT_LOADED = -1;

	public static OnChanged onChanged;

	private static int coins = NOT_LOADED;

	public static int Coins
	{
		get
		{
			if (coins == NOT_LOADED)
			{
				coins = PlayerPrefs.GetInt(KEY, 0);
			}
			return coins;
		}
		private set
		{
			int previous = coins;
			coins = value;
			PlayerPrefs.SetInt(KEY, coins);
			// Listeners hear only real changes; adding 0 saves the balance but raises nothing.
			if (previous != value && onChanged != null)
			{
				onChanged(value);
			}
		}
	}

	public static void AddCoins(int value)
	{
		Coins += value;
		SuperAnalytics.AnalyticsLogEarnVirtualCurrency(value);
	}

	public static void RemoveCoins(int value)
	{
		Coins -= value;
		SuperAnalytics.AnalyticsLogEarnVirtualCurrency(-value);
	}
}

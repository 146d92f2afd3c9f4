using System;
using System.Globalization;
using UnityEngine;

public static class TextUtils
{
	/// <summary>
	/// Thousands grouped with spaces, e.g. 1 234 567.
	/// </summary>
	private static readonly NumberFormatInfo GROUPED = new NumberFormatInfo { NumberGroupSeparator = " " };

	public static string Coins(int coins)
	{
		return coins.ToString("#,0", GROUPED);
	}

	public static string Score(int score)
	{
		return score.ToString("#,0", GROUPED);
	}

	/// <summary>
	/// Time left until a bonus level unlocks, as hh:mm:ss, rounded up to the second.
	/// </summary>
	public static string BonuesLevelLockTimer(TimeSpan timeLeft)
	{
		var time = TimeSpan.FromSeconds(Math.Ceiling(timeLeft.TotalSeconds));
		return string.Format("{0:00}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
	}

	/// <summary>
	/// A clock of seconds as m:ss, rounded up to the second so a countdown shows 0:00 only at its end.
	/// </summary>
	public static string BonuesLevelInsideTimer(float seconds)
	{
		int time = Mathf.CeilToInt(seconds);
		return string.Format("{0}:{1:00}", time / 60, time % 60);
	}
}

/*
 * Maps a LeaderboardId value to the text of the Description attribute on its enum member, read by
 * reflection, or to an empty string when the member has none.
 */
using UnityEngine;
using System.ComponentModel;
using System.Reflection;

public static class LeaderboardIdExtensions
{

	public static string ToDescriptionString (this LeaderboardId val)
	{

		DescriptionAttribute[] attributes = (DescriptionAttribute[])val.GetType ().GetField (val.ToString ())
            .GetCustomAttributes (typeof(DescriptionAttribute), false);

		return attributes.Length > 0 ? attributes [0].Description : string.Empty;
	}


}

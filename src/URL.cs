using System;

/// <summary>
/// Download addresses of the remote config files: a primary and a fallback, joined in one string.
/// The base addresses come from the setting GAME_CONFIG_URL (separated by a space or a comma).
/// </summary>
public static class URL
{
	private const string DEFAULT_BASES = "http://localhost:8080/ http://localhost:8081/";

	public static string All(string path)
	{
		string bases = Environment.GetEnvironmentVariable("GAME_CONFIG_URL");
		string[] all = SplitAll(string.IsNullOrEmpty(bases) ? DEFAULT_BASES : bases);
		for (int i = 0; i < all.Length; i++)
		{
			all[i] = all[i].TrimEnd('/') + "/" + path;
		}
		return string.Join(" ", all);
	}

	public static string[] SplitAll(string all)
	{
		return all.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
	}
}

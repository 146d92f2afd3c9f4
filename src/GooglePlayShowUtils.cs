/*
 * Opens the game service's built-in achievements or leaderboards screen, for use from UI buttons.
 */
using UnityEngine;

public class GooglePlayShowUtils : MonoBehaviour
{
	public void ShowAchievements()
	{
		UM_GameServiceManager.Instance.ShowAchievementsUI();
	}
	
	public void ShowLeaderboards()
	{
		UM_GameServiceManager.Instance.ShowLeaderBoardsUI();
	}
}

using UnityEngine;

/// <summary>
/// Called by a level's finish event: hands the next scene and the chapter's leaderboard to the trophy scene.
/// </summary>
public class TrophySceneTrigger : MonoBehaviour
{
	public SceneDataTransfer sceneDataTransfer;

	public string sceneName;
	public LeaderboardId leaderboardId;

	[Space]
	public bool showLoading;
	public float time = 1f;

	public void Enter()
	{
		sceneDataTransfer.TransferToTrophyScene(sceneName, leaderboardId, time, showLoading);
	}
}

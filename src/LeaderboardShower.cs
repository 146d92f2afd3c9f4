/*
 * Submits the saved chapter score to the leaderboard named in the data passed from the previous
 * scene, then shows the player's rank. OnEnable subscribes to the score-submitted event and calls
 * Refresh, which submits when connected and otherwise hides the object. The handler animates the
 * rank texts and sets an "achieved" or "fail" trigger on the Animator. ShowUI opens the
 * leaderboard screen, or connects first and submits once connected.
 */
using UnityEngine;
using UnityEngine.UI;
using Project.Template;

public class LeaderboardShower : SceneDataGetterPrevSceneName
{
	public TextNumberAnimator [] rank;
	string leaderboardId;
	public UM_TimeSpan timeSpan = UM_TimeSpan.ALL_TIME;
	public UM_CollectionType collectionType = UM_CollectionType.PUBLIC;
	public bool submit = true;
	protected override void OnEnable ()
	{
		base.OnEnable ();
		UM_GameServiceManager.ActionScoreSubmitted += HandleActionScoreSubmitted;
		if(dataTransfer && dataTransfer.data.ContainsKey(SceneDataTransfer.LEADERBOARD_ID))
		{
			leaderboardId = dataTransfer.data[SceneDataTransfer.LEADERBOARD_ID];
		}
		if(leaderboardId == null || leaderboardId.Length == 0)
		{
			gameObject.LogError("leaderboardId isn't valid");	
		}

		Refresh();
	}

	public void Refresh()
	{

		if(UM_GameServiceManager.Instance.IsConnected)
		{
			PostData();
		}
		else
        {
        
          	// Hiding the object runs OnDisable, which removes the score-submitted handler again.
          	gameObject.SetActive(false);
        }
     }

	void OnDisable ()
	{
		UM_GameServiceManager.ActionScoreSubmitted -= HandleActionScoreSubmitted;
	}

	void OnDestroy ()
	{
		UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
	}

	void PostData()
	{
		if(submit)
		{
			// The score is cast to long before the multiply, so a stored 12.7 is submitted as
			// 1200.
			long score = (long)ChapterUtils.LoadChapterScore(gameObject, leaderboardId);
			
			gameObject.Log("Post score: " + score);
			
			UM_GameServiceManager.Instance.SubmitScore(leaderboardId, score * 100, 0);
		}
	}

	/// <summary>
	/// Runs on every score-submitted event while enabled, not only on those from PostData. Ranks
	/// are shown as Rank + 1, so a Rank of 0 displays as 1.
	/// </summary>
	void HandleActionScoreSubmitted (UM_LeaderboardResult res)
	{
		gameObject.Log("HandleActionScoreSubmitted");
		Animator animator = GetComponent<Animator>();
		if(res.IsSucceeded) 
		{
			UM_Score score = res.Leaderboard.GetCurrentPlayerScore(timeSpan, collectionType);

			gameObject.Log(""+score.Rank);

			foreach(var r in rank)
			{
				r.Animate(score.Rank+1);
			}
			
			
			if(animator)
			{
				animator.SetTrigger("achieved");
			}
		}
		else
		{
			gameObject.LogError("Submit error code:" + res.Error.Code);
			gameObject.LogError("Submit error description:" + res.Error.Description);
			// score could already present
			// get score
			
			UM_Leaderboard lb = UM_GameServiceManager.Instance.GetLeaderboard(leaderboardId);
			// After a failed submit, the cached leaderboard is used if it already holds this
			// player's score; otherwise the rank texts are emptied and "fail" is set.
			if(lb.CurrentPlayerScoreLoaded && lb.IsValid)
			{
				UM_Score score = lb.GetCurrentPlayerScore(timeSpan, collectionType);
				
				gameObject.Log(""+score.Rank);
				
				foreach(var r in rank)
				{
					r.Animate(score.Rank+1);
				}
				
				if(animator)
				{
					animator.SetTrigger("achieved");
				}
			}
			else
			{
				if(animator)
				{
					animator.SetTrigger("fail");
				}
				foreach(var r in rank)
				{
					r.GetComponent<Text>().text = string.Empty;
				}
			}
		}
	}

	public void ShowUI()
	{
		if(UM_GameServiceManager.Instance.IsConnected)
		{
			UM_GameServiceManager.Instance.ShowLeaderBoardUI(leaderboardId);
		}
		else
        {          
			UM_GameServiceManager.Instance.Connect();

			// Removing the handler before adding it keeps repeated taps from stacking handlers.
			// OnDestroy removes it in case no connection ever arrives.
			UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
			UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;

        }
	}

	void OnPlayerConnected ()
	{
		// The handler removes itself, so it runs once per ShowUI call. It then submits the score
		// rather than opening the screen.
		UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
		PostData();
	}
}

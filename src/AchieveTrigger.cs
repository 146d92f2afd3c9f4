using UnityEngine;
using UnityEngine.Serialization;
using Project.Template;

public class AchieveTrigger : AnimationTrigger
{
	public enum AchieveType
	{
		Unlock,
		IncrementProgress,
		SetProgress
	}
	[Space]
	public bool login;
	public string achieveKey;
	public AchieveType achieveType;
	bool wasAchived;
	[Range(0f, 100f)]
	public float progress = 100f;
	public bool achieveOnce = true;
	protected override void Awake ()
	{
		base.Awake ();

		bool hasSceneChange = GetComponent<SceneChangeTrigger>() != null;

		if(hasSceneChange)
		{
			gameObject.LogError("Invisible Achievement. Don't put achievement with SceneChangeTrigger");
		}

		if(achieveKey == null || achieveKey.Length == 0)
		{
			gameObject.LogError("AchiveKey is empty");
		}

		if(login)
		{
			UM_GameServiceManager.Instance.Connect();
		}
	}

	protected override void OnDetect (GameObject gObject)
	{
		#if UNITY_IOS || UNITY_ANDROID
		if(!UM_GameServiceManager.Instance.IsConnected)
		{
			return;
		}
		#endif

		if(achieveOnce && wasAchived)
		{
			return;
		}

		wasAchived = true;

		base.OnDetect (gObject);
	}
	
	protected override void ExecuteAnimation ()
	{
		base.ExecuteAnimation ();
		if(UM_GameServiceManager.Instance.IsConnected)
		{
			if(achieveType == AchieveType.Unlock)
			{
				UM_GameServiceManager.Instance.UnlockAchievement(achieveKey);
			}

			if(achieveType == AchieveType.IncrementProgress)
			{
				UM_GameServiceManager.Instance.IncrementAchievement(achieveKey, progress);
			}

			if(achieveType == AchieveType.SetProgress)
			{
				float increment = progress - UM_GameServiceManager.Instance.GetAchievementProgress(achieveKey);
				if(increment > 0)
				{
					increment /= 100;
					gameObject.Log("Increment on " + increment);
					UM_GameServiceManager.Instance.IncrementAchievement(achieveKey, increment);
				}
			}
			
			PlayerPrefs.SetFloat(achieveKey, progress);
		}
	}
}

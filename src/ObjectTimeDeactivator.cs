using UnityEngine;
using System;

public class ObjectTimeDeactivator : MonoBehaviour
{
	public float timeToLife;
	public string deactivateTimeKey;
    float deactivateTime;
    DateTime beginDate = new DateTime(2016, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	protected void Awake()
	{
		if(deactivateTimeKey == null || deactivateTimeKey.Length == 0)
		{
			Debug.LogError("GameObject: " + gameObject.name + ", ObjectTimeDeactivator.key is empty");
		}
		deactivateTime = PlayerPrefs.GetFloat(deactivateTimeKey, 0);
	}

    public void StartTimer(){
        deactivateTime = GetTime() + timeToLife;
        PlayerPrefs.SetFloat(deactivateTimeKey, deactivateTime);
		Update();
	}

	void Update()
	{
        gameObject.SetActive(GetTime() < deactivateTime);
    }

    float GetTime()
	{
        return (float)(DateTime.UtcNow - beginDate).TotalSeconds;
    }
}

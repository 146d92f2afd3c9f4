/*
 * Keeps this object active until a deadline stored in PlayerPrefs as seconds since beginDate, so
 * the countdown survives restarts. StartTimer sets the deadline timeToLife seconds ahead and
 * applies it at once.
 */
using UnityEngine;
using System;

public class ObjectTimeDeactivator : MonoBehaviour
{
	public float timeToLife;
	public string deactivateTimeKey;
    double deactivateTime;
    DateTime beginDate = new DateTime(2016, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	protected void Awake()
	{
		if(deactivateTimeKey == null || deactivateTimeKey.Length == 0)
		{
			Debug.LogError("GameObject: " + gameObject.name + ", ObjectTimeDeactivator.key is empty");
		}
		// With no stored value the deadline is 0, so the first Update deactivates the object.
		deactivateTime = double.Parse(PlayerPrefs.GetString(deactivateTimeKey, "0"), System.Globalization.CultureInfo.InvariantCulture);
	}

    public void StartTimer(){
        deactivateTime = GetTime() + timeToLife;
        PlayerPrefs.SetString(deactivateTimeKey, deactivateTime.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
		Update();
	}

	void Update()
	{
        gameObject.SetActive(GetTime() < deactivateTime);
    }

    double GetTime()
	{
        return (DateTime.UtcNow - beginDate).TotalSeconds;
    }
}

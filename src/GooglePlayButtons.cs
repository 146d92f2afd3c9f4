/*
 * Shows this sign-in object only while the game service is disconnected, and the objects in
 * activeWhenAuthorized only while it is connected. It refreshes on every connect or disconnect
 * event. With autoConnect it also connects on Awake, at most once per connectRequestDelay minutes.
 */
using UnityEngine;
using System;

public class GooglePlayButtons : MonoBehaviour {
	public string key;
	public GameObject[] activeWhenAuthorized;
	public float connectRequestDelay = 30 * 60f;
	public bool autoConnect = true;
	
	void Awake () 
	{

		UM_GameServiceManager.OnPlayerConnected +=  OnPlayerConnectionUpdate;
		UM_GameServiceManager.OnPlayerDisconnected += OnPlayerConnectionUpdate;
		
		Refresh();

		if(autoConnect && IsNeedToAskReconnection())
		{
			GooglePlayAuthorize();
		}
	}
	
	void OnDestroy() 
	{
		UM_GameServiceManager.OnPlayerConnected -=  OnPlayerConnectionUpdate;
		UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerConnectionUpdate;
	}

	bool IsNeedToAskReconnection ()
	{
		// The stored value is minutes since 1970, taken from GetTime, and 0 means the player was
		// never asked. With the default delay of 1800, a stored 1000 asks again once the current
		// minute passes 2800.
		float minutes = PlayerPrefs.GetInt(key);
		
		if(minutes == 0f || minutes + connectRequestDelay < GetTime() ) 
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	int GetTime()
	{
		DateTime zeroUtcDateTime = new DateTime(1970, 1, 1);
		return (int)(DateTime.Now - zeroUtcDateTime).TotalMinutes;
	}

	public void GooglePlayAuthorize()
	{
		UM_GameServiceManager.Instance.Connect();

		PlayerPrefs.SetInt(key, GetTime());
	}
	
	void OnPlayerConnectionUpdate()
	{
		Refresh();
	}
	
	void Refresh()
	{
		bool isConnected = UM_GameServiceManager.Instance.IsConnected;
		
		
		foreach (GameObject go in activeWhenAuthorized) {
			go.SetActive(isConnected);
		}
		
		// Deactivating this object leaves the event handlers subscribed until OnDestroy, so a
		// later disconnect can show it again.
		gameObject.SetActive(!isConnected);
	}
}

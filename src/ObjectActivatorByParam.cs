/*
 * Keeps this object's active state in step with a 0/1 PlayerPrefs flag under key, falling back to
 * defaultActive, and reports show and hide analytics events.
 */
using UnityEngine;
using Project.Template;

public class ObjectActivatorByParam : MonoBehaviour {
	public string key;
	public bool defaultActive;

	protected virtual void OnEnable(){
		RefreshLocal(false);
		if(IsActivePrefs())
		{
			SuperAnalytics.AnalyticsLogEvent(gameObject, "show_" + gameObject.name, gameObject.name, -1, null);
		}
	}

	public void Refresh(){
		RefreshLocal(true); 
	}

	void RefreshLocal(bool analytics)
	{
		bool active = IsActivePrefs();
		bool prevActive = gameObject.activeSelf;
		gameObject.SetActive(active);
		// A hide event is logged only on a real change from active to inactive, and only when
		// analytics is requested; OnEnable passes false.
		if(prevActive && analytics && !active)
		{
			SuperAnalytics.AnalyticsLogEvent(gameObject, "hide_" + gameObject.name, gameObject.name, -1, null);
		}
	}

	public bool IsActive(){
		return gameObject.activeSelf;
	}

	public virtual void Activate(bool active){
		PlayerPrefs.SetInt(key, active ? 1 : 0);
		// Activating sends no hide event; instead the SetActive(true) in RefreshLocal runs
		// OnEnable, which logs the show event.
		bool analytics = !active;
		RefreshLocal(analytics);
	}

	bool IsActivePrefs()
	{
		if(key == null || key.Length == 0)
		{
			gameObject.LogError("ObjectActivatorByParam.key is empty");
		}
		return PlayerPrefs.GetInt(key, defaultActive ? 1 : 0) == 1 ? true : false;
	}
}

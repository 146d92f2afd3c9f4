/*
 * Persists across scene loads and plays its animation when the active scene changes to one named
 * differently from the scene it started in.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class OnSceneLoadedTrigger : AnimateObjects
{
	private string currentSceneName;

	protected override void Awake()
	{
		base.Awake();

		currentSceneName = SceneManager.GetActiveScene().name;
		SceneManager.activeSceneChanged += OnActiveSceneChanged;

		// DontDestroyOnLoad applies only to root objects, so the object is unparented first.
		gameObject.transform.SetParent(null);
		DontDestroyOnLoad(gameObject);
	}

	private void OnActiveSceneChanged(Scene from, Scene to)
	{
		if (currentSceneName != to.name)
		{
			Animate();
		}
	}

	/// <summary>
	/// OnDestroy then removes the scene-change subscription.
	/// </summary>
	public void Destroy()
	{
		Destroy(gameObject);
	}

	void OnDestroy()
	{
		SceneManager.activeSceneChanged -= OnActiveSceneChanged;
	}
}

/*
 * While enabled, this anchor eases the main camera toward its own position, rotation and
 * orthographic size every frame. Enabling it deactivates the other active anchors so that only one
 * steers the camera. Linked objects that have an Animator get the show or hide trigger instead of
 * being set active or inactive.
 */
using UnityEngine;

public class CameraPosition : OnEnableTrigger
{
	public bool moveCamera = true;
	public bool scaleCamera = true;
	public bool rotateCamera = true;
	/// <summary>
	/// This is the Lerp rate per second. At 60 fps, 5/60 ≈ 0.083, so each frame closes about 8% of
	/// the remaining gap.
	/// </summary>
	public float smooth = 5;
	public float cameraSize = 7.07f;
	public string showTriggerName = "show";
	public string hideTriggerName = "hide";

    void Update()
	{
		Camera mainCamera = Camera.main;

		if (moveCamera)
        {
			mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, this.transform.position, Time.deltaTime * smooth);
        }
		if (scaleCamera)
        {
			mainCamera.orthographicSize = Mathf.Lerp(mainCamera.orthographicSize, cameraSize, Time.deltaTime * smooth);
		}
        if (rotateCamera)
        {
			mainCamera.transform.rotation = Quaternion.Lerp(mainCamera.transform.rotation, this.transform.rotation, Time.deltaTime * smooth);
        }
    }

	protected override void OnEnable ()
	{
		DisableOtherCameraPositions ();
		base.OnEnable ();
	}

	private void DisableOtherCameraPositions ()
	{
		// FindObjectsOfType returns only active objects, so anchors that are already inactive are
		// left alone.
		var allPositions = FindObjectsOfType<CameraPosition> ();
		foreach (var position in allPositions) {
			if (position != this) {
				position.gameObject.SetActive (false);
			}
		}
	}

	protected override void ActivateObjects(bool active) {
		foreach (var item in activateObjects) {
			if (item) {
				var animator = item.GetComponent<Animator> ();
				if (animator) {
					animator.SetTrigger (active ? showTriggerName : hideTriggerName);	
				} else {
					item.SetActive (active);
				}
			}
		}

		foreach (var item in deactivateObjects) {
			if (item) {
				var animator = item.GetComponent<Animator> ();
				if (animator) {
					// The deactivateObjects list gets the opposite trigger: show when active is
					// false, hide when it is true.
					animator.SetTrigger (!active ? showTriggerName : hideTriggerName);	
				} else {
					item.SetActive (!active);
				}
			}
		}
	}

}

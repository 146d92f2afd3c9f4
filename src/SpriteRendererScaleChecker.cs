/*
 * Reports sprites stretched so far that fewer than MIN_PIXELS_PER_UNIT texture pixels cover a
 * world unit. Init skips sprites whose name is on the exclusion list or that sit under an ancestor
 * whose name contains an excluded parent name. For the others it polls every UPDATE_COOLDOWN
 * seconds, logs the first overscaling as an error and disposes its subscription, which is also
 * bound to the GameObject's lifetime.
 */
using UnityEngine;
using UniRx;
using System;
using Project.Template;

public class SpriteRendererScaleChecker : MonoBehaviour
{
	const int UPDATE_COOLDOWN = 2;
	const int MIN_PIXELS_PER_UNIT = 30;

	static string[] EXCLUDE_SPRITES = new string[] {"1", "quad", "beam", "Black light", "inner_eye", "light 3", "Light loading",
		"monolit light", "Stalker Light", "warm5", "godray", "panet_TVset_1", "panet_TVset_2", "panet_TVset_3", "panet_TVset_4",
		"panet_TVset_5", "panet_TVset_6", "tv_black_screen", "Character_atlas_1", "play_button_animation", "GC_1", "Black hole",
		"saw_atlas_0", "saw_atlas_1", "saw_atlas_2", "saw_atlas_3", "saw_atlas_4", "saw_atlas_5", "saw_atlas_6", "saw_atlas_7",
		"body_01_0", "body_01_1", "body_02_0", "body_02_1", "body_03_0", "body_03_1", "body_04_0", "body_04_1", "body_05",
		"head", "tail"};

	static string[] EXCLUDE_PARENTS = new string[] {"[Dialog]"};

	SpriteRenderer spriteRenderer;
	IDisposable disposable;

	bool IsExclude (SpriteRenderer spriteRenderer)
	{
		foreach (var exclude in EXCLUDE_SPRITES) {
			if (exclude == spriteRenderer.sprite.name) {
				return true;
			}
		}
		foreach (var exclude in EXCLUDE_PARENTS) {
			var transform = this.transform;
			// The assignment inside the condition relies on Unity's bool conversion, so the loop
			// ends once a parent is null.
			while (transform = transform.parent) {
				if (transform.gameObject.name.Contains (exclude)) {
					return true;
				}
			}
		}
		return false;
	}

	bool IsOverscale (SpriteRenderer spriteRenderer)
	{
		// A zero scale axis is skipped. Example: pixelsPerUnit 100 at a lossy x scale of 4 gives
		// 25, below 30, so it reports; a scale of 2 gives 50 and passes.
		return ((transform.lossyScale.x != 0) && (spriteRenderer.sprite.pixelsPerUnit / Mathf.Abs (transform.lossyScale.x) < MIN_PIXELS_PER_UNIT)) ||
		((transform.lossyScale.y != 0) && (spriteRenderer.sprite.pixelsPerUnit / Mathf.Abs (transform.lossyScale.y) < MIN_PIXELS_PER_UNIT));
	}

	public void Init ()
	{

		spriteRenderer = GetComponent<SpriteRenderer> ();
		if (!IsExclude (spriteRenderer)) {
			disposable = Observable
                .Interval (TimeSpan.FromSeconds (UPDATE_COOLDOWN))
                    .Subscribe (x => {
				if (IsOverscale (spriteRenderer)) {
					gameObject.LogError ("SpriteRenderer overscaling detected");
					disposable.Dispose ();
				}
                    })
                    .AddTo (gameObject);
		}
	}
}

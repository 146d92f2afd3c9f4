/*
 * Reverts by destroying the current child and instantiating prefab at the saved position, rotation
 * and scale, then parenting the copy here.
 */
using UnityEngine;
using Project.Template;

public class RevertableLoader : Revertable {
	public GameObject prefab;

	public override void Revert()
	{
		if (prefab == null)
		{
			gameObject.LogError("Need to link prefab instead of GameObject");
			return;
		}
		var child = GetRevertableTransform().gameObject;
		// Destroy takes effect at the end of the frame, so for one frame the old and new children
		// coexist.
		Destroy(child);
		var go = Instantiate(prefab,
			revertTransform.position, revertTransform.rotation);
		go.transform.localScale = revertTransform.localScale;
		go.transform.parent = transform;
	}
}

/*
 * Base for components that restore a single child to a saved pose. Start logs an error unless
 * there is exactly one child. When no revertTransform is linked, it snapshots the target's
 * position, rotation and scale into a new object; subclasses implement Revert from that snapshot.
 */
using UnityEngine;
using Project.Template;

public abstract class Revertable : MonoBehaviour
{
	public Transform revertTransform;
	


	protected virtual void Start()
	{
		if (transform.childCount > 1)
		{
			gameObject.LogError("Could be just 1 child");
		}

		if (transform.childCount == 0)
		{
			gameObject.LogError("No child");
		}

		if (revertTransform == null)
		{
			// The snapshot is a new root object, so it keeps its pose while the child moves.
			revertTransform = new GameObject("Temp. RevertableTrasnform").transform;
			revertTransform.position = GetRevertableTransform().position;
			revertTransform.rotation = GetRevertableTransform().rotation;
			revertTransform.localScale = GetRevertableTransform().localScale;
		}
	}

	public abstract void Revert();

	protected virtual Transform GetRevertableTransform()
	{
		return transform.GetChild(0);
	}

	public void SetChild(Transform child)
	{
		child.parent = transform;
	}
}

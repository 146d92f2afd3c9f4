/*
 * Reverts by copying the saved pose back onto targetObject or, when none is linked, onto the first
 * child.
 */
using UnityEngine;

public class RevertableMover : Revertable
{

	public GameObject targetObject;

	public override void Revert()
	{
		GetRevertableTransform().position = revertTransform.position;
		GetRevertableTransform().rotation = revertTransform.rotation;
		GetRevertableTransform().localScale = revertTransform.localScale;
	}

	protected override Transform GetRevertableTransform()
	{
		// The base Start also calls this override, so the snapshot is taken from the same object
		// that Revert later resets.
		return targetObject ? targetObject.transform : base.GetRevertableTransform();
	}
}

/*
 * Moves the ProCamera2D camera between fixed scene points by swapping its follow target. The
 * parameterless setters wrap SetPosition so UI events can pick a destination.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

public class CameraRails : MonoBehaviour
{

	public Transform Menu;
	public Transform Chapters;
	public Transform Chapter1;
	public Transform Chapter2;
	public Transform Chapter3;

	public void SetPosition(Transform target)
	{
		// Clearing first leaves the new transform as the only target, followed with influence 1 on
		// both axes.
		ProCamera2D.Instance.RemoveAllCameraTargets(0);
		ProCamera2D.Instance.AddCameraTarget(target, 1f, 1f, 0f);
	}

	public void SetMenu()
	{
		SetPosition(Menu);
	}

	public void SetChapters()
	{
		SetPosition(Chapters);
	}

	public void SetChapter1()
	{
		SetPosition(Chapter1);
	}

	public void SetChapter2()
	{
		SetPosition(Chapter2);
	}

	public void SetChapter3()
	{
		SetPosition(Chapter3);
	}
}

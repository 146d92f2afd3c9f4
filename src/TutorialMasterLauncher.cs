/*
 * Starts a TutorialMaster tutorial, using either the inspector id or one passed in.
 */
using UnityEngine;

public class TutorialMasterLauncher : MonoBehaviour
{
	public int id;

	public void Launch()
	{
		Launch(id);
	}

	public void Launch(int id)
	{
		HardCodeLab.TutorialMaster.tutorial.Start(id, false);
	}

}

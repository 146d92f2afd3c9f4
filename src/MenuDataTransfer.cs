/*
 * Holds SlowmotionCount and SpeedUpCount. When an instance starts, it destroys every other
 * MenuDataTransfer it finds, and DontDestroyOnLoad keeps it across scene loads.
 */
using Project.Template;
using UnityEngine;

public class MenuDataTransfer : MonoBehaviour
{
	public int SlowmotionCount;
	public int SpeedUpCount;

    void Start()
    {
        MenuDataTransfer[] objects = FindObjectsOfType<MenuDataTransfer>();

        foreach (var o in objects)
        {
            if (o != this)
            {
                Destroy(o.gameObject);
            }
        }
    }

    public void DontDestroyOnLoad()
    {
        // Unity keeps only root objects across loads, so the object is detached first. The
        // one-argument call below resolves to Object.DontDestroyOnLoad, not to this method.
        transform.SetParent(null);
        DontDestroyOnLoad(gameObject);
    }
}

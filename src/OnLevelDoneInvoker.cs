/*
 * On start, fires onDone when the referenced level reports done and onNonDone otherwise.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnLevelDoneInvoker : MonoBehaviour
{
    public Level level;
    public UnityEvent onDone;
    public UnityEvent onNonDone;

    void Start()
    {
        if (level.IsDone())
        {
            if (onDone != null)
            {
                onDone.Invoke();
            }
        }
        else
        {
            if (onNonDone != null)
            {
                onNonDone.Invoke();
            }
        }
    }
}

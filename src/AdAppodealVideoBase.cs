/*
 * Adds an onFinished event for video ads. Like the base close event, it is raised through
 * MainThreadDispatcher.Send.
 */
using UniRx;
using UnityEngine;
using UnityEngine.Events;

public abstract class AdAppodealVideoBase : AdAppodealBase
{
    public UnityEvent onFinished;

    protected void OnAdFinished()
    {
        MainThreadDispatcher.Send((x)=>
        {
            if (onFinished != null)
                onFinished.Invoke();
        }, null);
    }
}

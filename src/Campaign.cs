/*
 * Base for campaigns that are checked in Start. Each trackable check adds one to a PlayerPrefs
 * counter keyed by the concrete subclass's type name.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class Campaign : MonoBehaviour
{
    public UnityEvent onTrackable;

    protected abstract bool IsTrackableCampaign();

    protected abstract bool TrackJustOnFirstLaunch();

    protected virtual void Track()
    {
        if (IsTrackableCampaign())
        {
            PlayerPrefs.SetInt(Key(), TrackCount() + 1);
        }
    }
    
    protected int TrackCount()
    {
        return PlayerPrefs.GetInt(Key(), 0);
    }

    protected string Key()
    {
        return GetType().Name;
    }

    private void Start()
    {
        if (TrackJustOnFirstLaunch())
        {
            // Relies on the start counter that Initializer.Start increments.
            if (Initializer.IsFirstGameStart())
            {
                Track();
            }
        }
        else
        {
            Track();
        }
    }
}

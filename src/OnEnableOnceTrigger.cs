/*
 * Invokes its event the first time the object is enabled and never again, remembered in
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class OnEnableOnceTrigger : MonoBehaviour
{
    public UnityEvent action;

    protected virtual void OnEnable()
    {
        if (!Triggered())
        {
            PlayerPrefs.SetInt(Key(), 1);
            action.Invoke();
        }
    }

    public bool Triggered()
    {
        return PlayerPrefs.GetInt(Key(), 0) == 1;
    }

    public string Key()
    {
        string key = SceneManager.GetActiveScene().name;
        // Builds the key from this object up to the root. For example, "Menu/Tip/Canvas" is Tip
        // under Canvas in scene Menu. Objects whose paths have the same names share one flag.
        for (Transform t = transform; t; t = t.parent)
        {
            key += "/" + t.gameObject.name;
        }

        return key;
    }
}

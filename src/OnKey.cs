/*
 * Invokes onClick in the frame when the configured key is first pressed.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnKey : MonoBehaviour {
    public KeyCode key;
    public UnityEvent onClick;

    void Update()
    {
        if(Input.GetKeyDown(key) && onClick != null)
        {
            onClick.Invoke();
        }
    }
}

/*
 * On Awake, looks up a MenuDataTransfer in the scene, stores it in MenuData (null if there is
 * none) and fires onDateReceived only when one was found.
 */
using UnityEngine;
using UnityEngine.Events;

public class MenuDataReceiver : MonoBehaviour
{
    public UnityEvent onDateReceived;

    public MenuDataTransfer MenuData
    {
        get; private set;
    }

    void Awake()
    {
        MenuData = FindObjectOfType<MenuDataTransfer>();

        if (MenuData != null && onDateReceived != null)
        {
            onDateReceived.Invoke();
        }
    }
}

/*
 * Shows the connected game-service player's name, or an empty string when not connected, and
 * refreshes on each UM_GameServiceManager connection state change. It subscribes in Start and
 * unsubscribes in OnDestroy, so it keeps listening while disabled.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TextPlayerNameShower : MonoBehaviour
{
    private Text text;

    void Start()
    {
        text = GetComponent<Text>();
        Refresh();
        UM_GameServiceManager.OnConnectionStateChnaged += OnConnectionStateChnaged;
    }

    void OnDestroy()
    {
        UM_GameServiceManager.OnConnectionStateChnaged -= OnConnectionStateChnaged;
    }

    void OnConnectionStateChnaged(UM_ConnectionState state)
    {
        Refresh();
    }

    void Refresh()
    {
        if (UM_GameServiceManager.Instance.IsConnected)
        {
            text.text = UM_GameServiceManager.Instance.Player.Name;
        }
        else
        {
            text.text = string.Empty;
        }
    }
}

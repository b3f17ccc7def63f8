using UnityEngine;

/// <summary>
/// The popup over a match whose link was lost; its button reconnects (OnlineReconnectButtonController).
/// </summary>
public class OnlineGameplayReconnectController : MonoBehaviour
{
    public static void ShowPopup()
    {
        Instantiate(Resources.Load<OnlineGameplayReconnectController>("Online Reconnect"), FuncGO.topCanvas().transform, false);
    }
}

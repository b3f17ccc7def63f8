using UnityEngine;

/// <summary>
/// Hidden for good once ads are removed or the player is VIP.
/// </summary>
public class RemoveAdsButtonController : MonoBehaviour
{
    RemoveAdsPopupController Popup;

    private void Awake()
    {
        if (RemoveAdsPref.IsAdRemoved())
            Destroy(gameObject);
    }

    public void ButtonClicked()
    {
        // Reuses the popup after the first click; a closed popup destroys itself, so the next click
        // creates a new one.
        if (Popup == null)
            Popup = RemoveAdsPopupController.ShowPopup();
        Popup.Popup.show();
    }
}

using UnityEngine;

/// <summary>
/// Start-screen notice of the coin pack whose first buy pays double
/// (DuplicateCoinNotificationPref.getDuplicatePackage); its button opens the coin shop.
/// </summary>
public class DuplicateCoinNotificationController : MonoBehaviour
{
    public Popup popup;

    public void ButtonClicked()
    {
        popup.hide();
        FindObjectOfType<CoinController>().showShopCoin();
    }

    void OnDisable()
    {
        // The popup is single use: disabling it destroys it.
        Destroy(gameObject);
    }

    public static void ShowNotification()
    {
        UniGOFunc.InstantiatePopupAdsSize<DuplicateCoinNotificationController>("Duplicate Coin Notification");
    }

    /// <summary>
    /// Offered while a pack has not had its first buy.
    /// </summary>
    public static bool isNotificationAvailable()
    {
        return DuplicateCoinNotificationPref.getDuplicatePackage() >= 0;
    }
}

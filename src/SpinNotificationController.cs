/*
 * Offers a free spin through a popup once the spin wait time has elapsed. show reuses one static
 * instance or creates it, then sets disablePopup so the popup does not show again until
 * SpinRewardPref.resetSpinTime clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpinNotificationController : MonoBehaviour
{
    public Popup popup;

    /// <summary>
    /// Kept across calls so later shows reuse the same popup instead of creating another.
    /// </summary>
    private static SpinNotificationController spinNotification;

    private bool clicked;

    // Use this for initialization
    void Start()
    {
    }

    public static void show()
    {
        if (SpinRewardPref.disablePopup)
            return;

        float currentSpinTime = SpinRewardPref.getSpinTime();
        float spinRemainingTime = SpinRewardPref.spinWaitTime - currentSpinTime;

        if (spinRemainingTime <= 0)
        {
            if (spinNotification != null)
            {
                spinNotification.popup.show();
            }
            else
            {
                spinNotification = UniGOFunc.InstantiatePopupAdsSize<SpinNotificationController>("Spin Notification");
            }
            SpinRewardPref.disablePopup = true;
        }
    }

    public static bool isAvailable()
    {
        float currentSpinTime = SpinRewardPref.getSpinTime();
        float spinRemainingTime = SpinRewardPref.spinWaitTime - currentSpinTime;

        return spinRemainingTime <= 0;
    }

    public void ButtonClicked()
    {
        // Guards against repeated clicks loading the spin scene more than once.
        if (clicked)
            return;

        clicked = true;
        SceneManager.spin();
    }

    public void close()
    {
        SpinRewardPref.disablePopup = true;
        popup.hide();
    }
}

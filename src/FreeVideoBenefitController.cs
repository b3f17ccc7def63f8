using UnityEngine;

/// <summary>
/// Start-screen popup with three free offers. Each button plays a rewarded video through its
/// btnClick (ad keys NotificationBuyItem_1..3), and AdsManager then calls its ButtonNClicked, so the
/// popup must still be open when the video ends.
/// </summary>
public class FreeVideoBenefitController : MonoBehaviour
{
    public Popup popup;

    private int AddCoin = 500;
    private int AddDiamond = 20;
    private int AddKey = 3;

    public void Button1Clicked()
    {
        GamePref.addCoin(AddCoin);
        CoinController.UpdateUIAll(0, 0.6f);
        popup.hide();
    }

    public void Button2Clicked()
    {
        GamePref.addDiamond(AddDiamond);
        DiamondController.UpdateUIAll(0, 0.6f);
        popup.hide();
    }

    public void Button3Clicked()
    {
        PlayLifePref.AddFullKey(AddKey);
        PlayLifeViewController.UpdateUIAll(0, 0.6f);
        popup.hide();
    }

    void OnDisable()
    {
        // The popup is single use: disabling it destroys it.
        Destroy(gameObject);
    }

    public static void ShowNotification()
    {
        UniGOFunc.InstantiatePopupAdsSize<FreeVideoBenefitController>("Free Video Benefit");
    }

    /// <summary>
    /// Offered only while a rewarded video can be shown.
    /// </summary>
    public static bool isAvailable()
    {
        return GlobalFunction.checkreadyvideoads();
    }
}

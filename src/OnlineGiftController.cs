using UnityEngine;

/// <summary>
/// The online gift popup: its coins are collected once, after a rewarded video (ad key
/// "ArchivementFree", AdsManager).
/// </summary>
public class OnlineGiftController : MonoBehaviour
{
    public int coin;
    public Popup popup;

    private bool collected = false;

    public void FreeCollectButton()
    {
        if (collected)
            return;
        collected = true;
        GamePref.addCoin(coin);
        popup.hide();
    }
}

/*
 * Handles the bet screen. Each bet button checks the coin balance, then, for non-VIP players, that
 * a key is left, before storing the stake in OnlineLoadingCommunicate.betCoin and loading the
 * Loading scene. A single bet is fixed at 1000 coins; all-in needs at least 5000 and stakes the
 * whole balance.
 */
using UnityEngine;
using DG.Tweening;

public class OnlineSelectBetController : MonoBehaviour
{
    public OnlineSelectModeController selectMode;
    public OnlineSelectBetNotEnoughCoinController notEnoughCoinPopup;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void singleButton()
    {
        if (GamePref.getCoin() < 1000)
        {
            // Index 0 makes the popup quote the 1000-coin requirement.
            notEnoughCoinPopup.show(0);
            return;
        }

        if (!GamePref.isVipMember.getValue() && PlayLifePref.GetFullKey() == 0)
        {
            NotEnoughKeyPopupController.ShowPopup();
            return;
        }

        OnlineLoadingCommunicate.betCoin = 1000;
        goLoading();
    }

    public void allinButton()
    {
        if (GamePref.getCoin() < 5000)
        {
            // Index 1 makes the popup quote the 5000-coin all-in minimum.
            notEnoughCoinPopup.show(1);
            return;
        }

        if (!GamePref.isVipMember.getValue() && PlayLifePref.GetFullKey() == 0)
        {
            NotEnoughKeyPopupController.ShowPopup();
            return;
        }

        // The stake is the entire balance at this moment: a balance of 7350 bets 7350.
        OnlineLoadingCommunicate.betCoin = GamePref.getCoin();
        goLoading();
    }

    private void goLoading()
    {
        OnlineSceneManager.loadLoading();
    }

    public void backButton()
    {
        // Back swaps this view out for the mode selection view.
        gameObject.SetActive(false);
        selectMode.gameObject.SetActive(true);
    }

    public void show()
    {
        gameObject.SetActive(true);
    }
}

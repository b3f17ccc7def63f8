/*
 * Popup telling the player they lack the coins for a bet, with a button that opens the coin shop
 * and closes this popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineSelectBetNotEnoughCoinController : MonoBehaviour
{
    public Text Description;
    public Popup popup;
    private ShopCoinController shopCoin;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void show(int index)
    {
        // Any index other than 0 quotes the all-in requirement of 5000.
        int coin = (index == 0) ? 1000 : 5000;
        Description.text = string.Format(GameLanguage.getText("OnlineNECDescription"), coin);

        popup.show();
    }

    public void showShopCoin()
    {
        if (shopCoin == null)
        {
            // The shop is instantiated from Resources on first use, under the upper canvas, and
            // reused on later calls.
            shopCoin = Instantiate(Resources.Load<ShopCoinController>("ShopCoins"), UniGOFunc.uppderCanvas().transform, false);
        }
        shopCoin.show(1);
        popup.hide();
    }
}

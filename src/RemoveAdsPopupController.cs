using UnityEngine;
using UnityEngine.UI;

public class RemoveAdsPopupController : MonoBehaviour
{
    public Popup Popup;
    /// <summary>
    /// Bonus coins given together with the ad removal.
    /// </summary>
    private int AddCoin = 3500; //(Opcional -  vc que decide se deseja dar um presente ou não ...)


    // Start is called before the first frame update
    void Start()
    {
    }

    public void BuyButton()
    {
        ShowAds.Instance.settimeshowad(Time.time);
        GlobalFunction.PurchaseRemoveAd
        (
            (success) =>
            {
                if (success)
                {
                    // The banner is hidden before the flag is saved, and every remove-ads button
                    // is destroyed, so no stale UI is left.
                    ShowAds.Instance.hideBanner();
                    RemoveAdsPref.RemoveAds();

                    GamePref.addCoin(AddCoin);
                    CoinController.UpdateUIAll(0, 0.6f);//(Opcional - Mostrar as moedas diretamente na tela pode ser divertido ... :D)

                    foreach (RemoveAdsButtonController remove in FindObjectsOfType<RemoveAdsButtonController>())
                        Destroy(remove.gameObject);

                    ShopCoinController.ItemBuySound();
                    Popup.hide();
                }
            }
        );
    }

    void OnDisable()
    {
        // Destroys the popup whenever it is disabled, so it is recreated the next time.
        Destroy(gameObject);//(Opcional lógica para o seu jogo)
    }

    public static RemoveAdsPopupController ShowPopup()
    {
        print("RemoveAdsPopupController ShowPopup");
        return UniGOFunc.InstantiatePopupAdsSize<RemoveAdsPopupController>("Remove Ads Popup");
    }
}

/*
 * Shows one diamond pack from ShopDiamondPref.diamonds, chosen by ItemID, and grants its diamonds
 * when the button is clicked. OnEnable caches the pack and writes the labels. Afterwards, Update
 * rewrites the price label every frame with the AdsManager ad time for packs 0 to 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopDiamondItemController : MonoBehaviour
{
	private GlobalCoinFunction.DiamondItem diamondItem;
	public int ItemID;
	public Text DiamondNumber;
	public Text FreeDiamondNumber;
	public Text Price;
    private AdsManager adsManager;

    void Awake()
    {
		adsManager = FindObjectOfType<AdsManager>();
    }

    void Update()
    {
        UpdateAdsTime();
    }

    private void UpdateAdsTime()
	{
      // Runs only after OnEnable, which sets diamondItem. Packs with ItemID above 2 keep the "0 /
      // price" text from OnEnable.
      if (ItemID == 0)
		{
			Price.text = adsManager.GetADsTime("Dio_200") + " / " + diamondItem.IAP;
		}
		else if (ItemID == 1)
		{
			Price.text = adsManager.GetADsTime("Dio_500") + " / " + diamondItem.IAP;
		}
		else if (ItemID == 2)
		{
			Price.text = adsManager.GetADsTime("Dio_1000") + " / " + diamondItem.IAP;
		} 
	}

	// Use this for initialization
	void OnEnable()
	{
		diamondItem = ShopDiamondPref.diamonds.items[ItemID];
		DiamondNumber.text = diamondItem.Diamond.ToString() + " " + GameLanguage.getText("ShopDiamondItemName");

        FreeDiamondNumber.text = string.Format(GameLanguage.getText("ShopDiamondFreeDiamond"), diamondItem.FreeDiamond);
        // The free-diamond text is filled in, but its object is hidden.
        FreeDiamondNumber.gameObject.SetActive(false);

        Price.text = "0 / " + diamondItem.IAP;
	}

	public void ButtonClick()
	{
        // Reads the pack again instead of using the cached field, so values fetched after OnEnable
        // are used. Example: default pack 1 grants 500 + 25 = 525 diamonds.
        var diamondItem         = ShopDiamondPref.diamonds.items[this.ItemID];
		GamePref.addDiamond(diamondItem.Diamond + diamondItem.FreeDiamond);
		DiamondController.UpdateUIAll();
		// Sound "mua vàng"
		GetComponentInParent<ShopCoinController>().BuyCoinSound();
	}
}

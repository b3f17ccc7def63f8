/*
 * Shows one entry of ShopItemPackagesPref.packages, chosen by packageID, and buys it through the
 * package's script. UpdateView writes the title, image, sale badge and price when the script says
 * the package can be bought, and hides the object otherwise. It runs on enable, after any purchase
 * in the shop, and whenever ShopPackageFunction.onPriceChanged fires while the object is active.
 * For packages 5 to 8, the buy label is rewritten every frame with an AdsManager ad time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ShopItemPackageController : MonoBehaviour
{
	public int packageID;
	public UnityEvent onBought;
	private Text m_AdsTime;
    private AdsManager adsManager;

	private ShopItemPackagesPref.ItemPackageInfo package
	{
		get
		{
			return ShopItemPackagesPref.packages[packageID];
		}
	}

	// Use this for initialization
	void Awake()
	{
		// The handler is never removed from the static event; Unity's null check skips it once
		// this object is destroyed.
		ShopPackageFunction.onPriceChanged += delegate
		{
			if ( this != null &&  this.gameObject.activeInHierarchy ) UpdateView();
		};
	}

    void Start()
    {
        adsManager = FindObjectOfType<AdsManager>();
    }

    void OnEnable()
	{
		UpdateView();
	}

    void Update()
    {
        UpdateAdsTime();
    }

   	public void UpdateAdsTime()
	{
		if (packageID == 5)
		{
			// m_AdsTime is set by UpdateView, which OnEnable runs before the first Update.
			m_AdsTime.text = adsManager.GetADsTime("Item_1") + " / 1";
		}
		else if (packageID == 6)
		{
			m_AdsTime.text = adsManager.GetADsTime("Item_2") + " / 2";
		}
		else if (packageID == 7)
		{
			m_AdsTime.text = adsManager.GetADsTime("Item_3") + " / 2";
		}
		else if (packageID == 8)
		{
			m_AdsTime.text = adsManager.GetADsTime("Item_4") + " / 2";
		}
	}

	public void UpdateView()
	{
		if ( this.package.script.isAvailableToBuy() ){

			this.transform.Find("Title").GetComponentInChildren<Text>().text = this.package.title;
			this.transform.Find("Content/Image").GetComponentInChildren<Image>().sprite = this.package.image;

			Transform sale = this.transform.Find("Content/Sale");
			int percen = this.package.script.sale();
			// The badge is hidden for 0 and 100 percent: a sale() of 30 shows "30%", and a sale()
			// of 0 hides it.
			sale.gameObject.SetActive(percen != 0 && percen != 100);
			sale.GetComponentInChildren<Text>().text = "" + percen + "%";

			Transform buy = this.transform.Find("Buy");

			buy.GetComponentInChildren<Text>().text = this.package.script.newPrice();
			var button = buy.GetComponentInChildren<ButtonLurchController>();
			// Replacing the event drops every listener added to the button earlier.
			button.onClicked =  new UnityEvent();
            m_AdsTime = button.transform.GetComponentInChildren<Text>();

		}else{
			base.gameObject.SetActive(false);
		}
	}

	public void clickedBuy()
	{
		this.package.script.buyPackage();

		// Every package view refreshes, since one purchase can change which packages are still
		// available.
		foreach ( var controller in FindObjectsOfType<ShopItemPackageController>() ){
			controller.UpdateView();
		}

		onBought.Invoke();
		ShopCoinController.ItemBuySound();
	}
}

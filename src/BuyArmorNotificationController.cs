/*
 * A popup that offers one armor for coins, diamonds, an in-app purchase or watched video ads, plus
 * static helpers that choose which armor to offer. Each static Show method picks an armor,
 * instantiates the popup and assigns Armor before the popup's Start runs, and Start reads it to
 * fill the texts and choose which buttons appear. Every Buy method returns early once BuyCompleted
 * is set. BuyComplete marks the armor bought, makes it current, refreshes the shop UI and hides
 * the popup. A counter saved through BuyArmorNotificationPref throttles the enough-coin popup, and
 * every Show method that opens a popup resets it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class BuyArmorNotificationController : MonoBehaviour
{
    /// <summary>
    /// Number of ShowEnoughCoinNotification calls needed before it opens a popup: a saved count of
    /// 4 becomes 5 on the next call, 5 &gt;= 5 passes, and the count goes back to 0.
    /// </summary>
    private static int ShowNotificationCount = 5;

    /// <summary>
    /// Filled in by the static Show methods right after instantiation, and it must be set before
    /// Start runs.
    /// </summary>
    [System.NonSerialized]
	public ShopArmorList.Armor Armor;
	public Popup popup;

	public Transform AnimationImage;
	public Text TitleDescription;
	public Text HealthText;
	public Text SkillText;
	public Text CoinText;
	public Text DiamondText;
	public Text OldIAPText;
	public Text IAPText;
	public Text VideoAdsText;
	public Transform CoinButton;
	public Transform DiamondButton;
	public Transform IAPButton;
	public Transform VideoAdsButton;

	/// <summary>
	/// Set once by BuyComplete, so further button presses cannot charge or reward a second time.
	/// </summary>
	private bool BuyCompleted = false;

	void Start()
	{
		ShopCharacterAnimationImageController imagePrefab = Armor.getAnimationImage();
		ShopCharacterAnimationImageController image = Instantiate(imagePrefab, AnimationImage, false);
		image.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);

		// The "Enough" title appears only when the armor has a positive coin price the player can
		// afford, so diamond-only armor always gets the plain title.
		if (Armor.price > 0 && GamePref.getCoin() >= Armor.price) {
			TitleDescription.text = string.Format (GameLanguage.getText ("CharacterNotificationTitleEnough"), Armor.name).ToUpper ();
		} else {
			TitleDescription.text = string.Format (GameLanguage.getText ("CharacterNotificationTitle"), Armor.name).ToUpper ();
		}
		// Shows 100 plus the boost, rounded: a boostHealth of 25.4 shows "125".
		HealthText.text = Mathf.RoundToInt(100+Armor.boostHealth).ToString();
		SkillText.text = Armor.SkillDescription;
		CoinText.text =  Armor.price.ToString();
		DiamondText.text = Armor.DiamondPrice.ToString();

		// A sale counts only when both the armor's IAPSale and the store info's SalePercentage are
		// neither 0 nor 100. In that case the old price stays visible next to the sale price;
		// otherwise the old price is hidden and the single price is moved back to the anchor
		// origin.
		if (Armor.IAPSale != 0 && Armor.IAPSale != 100) 
		{
			var info = Armor.getIAPInfo ();
			if (info.SalePercentage != 0 && info.SalePercentage != 100) {
				OldIAPText.text = Armor.IAP;
				IAPText.text = info.SalePrice;
				OldIAPText.gameObject.SetActive (true);
			} else {
				OldIAPText.gameObject.SetActive (false);
				IAPText.text = Armor.IAP;
				IAPText.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
			}
		} 
		else {
			OldIAPText.gameObject.SetActive (false);
			IAPText.text = Armor.IAP;
			IAPText.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
		}

		// Progress of watched ads, for example "(2/5)", with the watched count colored.
		VideoAdsText.text =  "(<color=#FFDD18>" + Armor.pref.getAds() +"</color>/" + Armor.video +")";

		// Exactly one of the coin and diamond buttons is shown: coins when the price is above
		// zero, diamonds otherwise.
		CoinButton.gameObject.SetActive(Armor.price > 0);
		DiamondButton.gameObject.SetActive(Armor.price <= 0);
		if (Armor.video == 0) {
			IAPButton.gameObject.SetActive (true);
			VideoAdsButton.gameObject.SetActive (false);
		} else {
			IAPButton.gameObject.SetActive (false);
			VideoAdsButton.gameObject.SetActive (true);
		}
	}

	public void BuyCoin()
	{
		if (BuyCompleted)
			return;

		// When coins are short, the shared not-enough handler runs and nothing is deducted.
		if(GamePref.getCoin()  < Armor.price)
		{
			CoinController.NotEnoughCoinAll();
		}else{
			GamePref.addCoin(-Armor.price);
			BuyComplete ();
			CoinController.UpdateUIAll(0,0.6f);
		}
	}

	public void BuyDiamond()
	{
		if (BuyCompleted)
			return;

		if(GamePref.getDiamond()  < Armor.DiamondPrice)
		{
			DiamondController.NotEnoughDiamondAll();
		}else{
			GamePref.addDiamond(-Armor.DiamondPrice);
			BuyComplete ();
			DiamondController.UpdateUIAll(0,0.6f);
		}
	}

	public void BuyPurchase()
	{
		if (BuyCompleted)
			return;

		// Completion happens only if the callback reports success; on failure the popup stays open
		// and BuyCompleted stays false.
		GlobalFunction.purchaseCharacter(Armor, (success) => 
			{
				if(success)
				{
					BuyComplete();
				}
			});
	}

	public void BuyVideoAds()
	{
		if (BuyCompleted)
			return;
		
		// Records one watched ad in the armor's saved progress, but does not play an ad itself.
		// With video = 3 and a count of 2, this call makes the count 3 and completes the purchase.
		Armor.pref.addAds(1);
		if(Armor.pref.getAds() >= Armor.video)
		{
			BuyComplete();
		}else{
			VideoAdsText.text =  "(<color=#FFDD18>" + Armor.pref.getAds() + "</color>/" + Armor.video +")";
		}
	}

	public void BuyComplete()
	{
		// The flag is set first so the Buy guards block any later press. The armor is then made
		// current by its index in ShopArmorList.armors.
		BuyCompleted = true;
		Armor.pref.buy ();
		ShopArmorList.setCurrentArmor (ShopArmorList.armors.ToList ().IndexOf (Armor));
		CoinController.UpdateUIAll(0,0.6f);
		ShopArmorItemController.UpdateUIAll();

		ShopCoinController.ItemBuySound ();

		popup.hide ();
	}

	/// <summary>
	/// Each popup is used once and destroyed as soon as it is disabled, so every Show call creates
	/// a new instance.
	/// </summary>
	void OnDisable()
	{
		Destroy (gameObject);
	}

	public static void ShowEnoughCoinNotification()
	{
		print ("ShowEnoughCoinNotification");

        long TotalCoin = GamePref.getCoin();

        // The count rises on every call, even when no popup is opened.
        BuyArmorNotificationPref.SetArmorNotificationCount(BuyArmorNotificationPref.GetArmorNotificationCount() + 1);

        // Picks the most expensive unbought armor that has a positive coin price and is
        // affordable. Ascending order plus LastOrDefault gives the highest price: with 500 coins
        // and prices 200, 450 and 600, it picks 450. The result is null when no armor matches.
        var armor = ShopArmorList.armors.Where (a => !a.isHasBought() && a.price <= TotalCoin && a.price > 0).OrderBy (a => a.price).LastOrDefault ();
		if (armor != null && BuyArmorNotificationPref.GetArmorNotificationCount() >= ShowNotificationCount) {
			var instance = UniGOFunc.InstantiatePopupAdsSize<BuyArmorNotificationController> ("Buy Armor Notification");
            instance.Armor = armor;
            BuyArmorNotificationPref.SetArmorNotificationCount(0);
		}
	}

	/// <summary>
	/// Uses the same filter as ShowEnoughCoinNotification but ignores the saved count threshold and
	/// leaves the count unchanged.
	/// </summary>
	public static bool IsEnoughCoinNotificationAvailable()
	{
        long TotalCoin = GamePref.getCoin();
        var armor =  ShopArmorList.armors.Where (a => !a.isHasBought() && a.price <= TotalCoin &&  a.price > 0).OrderBy(a => a.price ).LastOrDefault ();

		return armor != null;
	}

	public static void ShowNotification()
	{
		print ("ShowNotification");
		// Ordering by a random key from 0 to 999 and taking the last item picks a random unbought
		// armor.
		var armor = ShopArmorList.armors.Where (a => !a.isHasBought() ).OrderBy(a =>  Random.Range(0, 1000) ).LastOrDefault ();
		if (armor != null ) {
			var instance = UniGOFunc.InstantiatePopupAdsSize<BuyArmorNotificationController> ("Buy Armor Notification");
			instance.Armor = armor;
            BuyArmorNotificationPref.SetArmorNotificationCount(0);
        }	
	}

	public static bool IsNotificationAvailable()
	{
		// The random order does not affect the result: this is true whenever any armor is
		// unbought.
		var armor =  ShopArmorList.armors.Where (a => !a.isHasBought() ).OrderBy(a =>  Random.Range(0, 1000) ).LastOrDefault ();
		return armor != null;
	}

	public static int GetNotificationLength()
	{
		return ShopArmorList.armors.Where (a => !a.isHasBought()).Count();
	}

	public static void ShowSaleNotification()
	{
		print ("ShowSaleNotification");
		// Uses the same sale test as Start, so the chosen armor always shows a sale price.
		var armor = ShopArmorList.armors.Where (a => 
			{
				bool IAPSale = false;
				if(a.IAPSale != 0 && a.IAPSale != 100)
				{
					var Infos = a.getIAPInfo ();
					var percentage = Infos.SalePercentage;
					if(percentage != 0 && percentage != 100)
					{
						IAPSale = true;
					}
				}

				return IAPSale && !a.isHasBought();
			}).OrderBy(a => Random.Range(0, 1000) ).LastOrDefault ();
		if (armor != null ) {
			var instance = UniGOFunc.InstantiatePopupAdsSize<BuyArmorNotificationController> ("Buy Armor Notification");
			instance.Armor = armor;
            BuyArmorNotificationPref.SetArmorNotificationCount(0);
        }	
	}

	/// <summary>
	/// True when any unbought armor passes the sale test. The random order does not change the
	/// result.
	/// </summary>
	public static bool isSaleNotification()
	{
		var armor =  ShopArmorList.armors.Where (a => 
			{
				bool IAPSale = false;
				if(a.IAPSale != 0 && a.IAPSale != 100)
				{
					var Infos = a.getIAPInfo ();
					var percentage = Infos.SalePercentage;
					if(percentage != 0 && percentage != 100)
					{
						IAPSale = true;
					}
				}

				return IAPSale && !a.isHasBought();
			}).OrderBy(a => Random.Range(0, 1000) ).LastOrDefault ();
		return armor != null;
	}
}

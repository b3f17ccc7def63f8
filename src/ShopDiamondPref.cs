/*
 * Supplies the diamond pack table the way ShopCoinPref does for coins. First access loads the copy
 * saved under "DiamondPrice" in PlayerPrefs, or five built-in packs when none is usable, and asks
 * GlobalCoinFunction.requestShopDiamondValue for fresh values. The callback replaces the cached
 * table and saves it but raises no event, so views see the new values only when they next read
 * diamonds.
 */
using UnityEngine;

public static class ShopDiamondPref
{
	private static GlobalCoinFunction.ShopDiamondInformation _diamonds;

	public static GlobalCoinFunction.ShopDiamondInformation diamonds
	{
		get
		{
			if (_diamonds == null)
			{
				_diamonds = getPriceInformation();

				GlobalCoinFunction.requestShopDiamondValue(delegate (GlobalCoinFunction.ShopDiamondInformation informations)
				{
					_diamonds = informations;
					setPriceInformation(informations);
				});
			}
			return _diamonds;
		}
	}

	private static string DiamondPriceKey = "DiamondPrice";

	public static GlobalCoinFunction.ShopDiamondInformation getPriceInformation ( ) {
		var item_information = PlayerPrefs.GetString(DiamondPriceKey,string.Empty);
        var diamondInfo      = JsonUtility.FromJson<GlobalCoinFunction.ShopDiamondInformation>(item_information);
		// Unlike the coin table, an empty items array also falls back to the defaults.
		if ( diamondInfo == null || diamondInfo.items == null || diamondInfo.items.Length == 0){

			return new GlobalCoinFunction.ShopDiamondInformation()
			{
				items = new GlobalCoinFunction.DiamondItem[]{
					new GlobalCoinFunction.DiamondItem(){ Diamond = 200, FreeDiamond = 0, IAP = "1.99 $" },
					new GlobalCoinFunction.DiamondItem(){ Diamond = 500, FreeDiamond = 25, IAP = "4.99 $"},
					new GlobalCoinFunction.DiamondItem(){ Diamond = 1000, FreeDiamond = 100, IAP = "9.99 $"},
					new GlobalCoinFunction.DiamondItem(){ Diamond = 2500, FreeDiamond = 375, IAP = "25.99 $"},
					new GlobalCoinFunction.DiamondItem(){ Diamond = 10000, FreeDiamond = 2000, IAP = "94.99 $"}
				}
			};
		}
		// A stored table is returned as saved, so its length decides which ItemID values are
		// valid.
		return diamondInfo;
	}

	public static void setPriceInformation ( GlobalCoinFunction.ShopDiamondInformation diamonds ){
		PlayerPrefs.SetString(DiamondPriceKey, JsonUtility.ToJson(diamonds));
        PlayerPrefs.Save();
	}
}

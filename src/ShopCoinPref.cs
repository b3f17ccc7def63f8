/*
 * Supplies the coin pack table. On first access it loads the copy saved in PlayerPrefs, or
 * built-in defaults when none is usable, and starts a request through
 * GlobalCoinFunction.requestShopCoinValue. When that callback runs, the new table replaces the
 * cached one, is saved, and onCoinValueChanged is raised so views such as ShopCoinPriceUpdate can
 * redraw.
 */
using System;
using UnityEngine;

public static class ShopCoinPref
{

	private static GlobalCoinFunction.ShopCoinInformation _coinsInformation;
	public static GlobalCoinFunction.ShopCoinInformation coinsInformation {
		get {
			if (_coinsInformation == null)
			{
				_coinsInformation = getCoinsInformation();

				// The request is sent once per load, because _coinsInformation is no longer null
				// afterwards. A null result from the callback would cause a new load and request
				// on the next access.
				GlobalCoinFunction.requestShopCoinValue(delegate (GlobalCoinFunction.ShopCoinInformation information){
					_coinsInformation = information;
					setCoinInformation(information);
					onCoinValueChanged.Invoke();
				});
			}
			return _coinsInformation;
		}
	}

	/// <summary>
	/// Starts as a no-op delegate so Invoke has a target even when no handler has been added.
	/// </summary>
	public static Action onCoinValueChanged = delegate {};
	private static string coinInformationKey = "CoinInformation";

	public static  GlobalCoinFunction.ShopCoinInformation getCoinsInformation (){
		var item_information = PlayerPrefs.GetString(coinInformationKey);
        var coin_information = JsonUtility.FromJson<GlobalCoinFunction.ShopCoinInformation>(item_information);
		// An object with a null items array falls back to the five default packs; a present but
		// empty array is returned as it is.
		if ( coin_information == null ||  coin_information.items == null ){
			return new GlobalCoinFunction.ShopCoinInformation()
			{
				BestPriceIndex = 7,
				MostPopularIndex = 1,
				items = new GlobalCoinFunction.ShopCoinItem[]{
					new GlobalCoinFunction.ShopCoinItem(){ coin = 3500, freecoin = 0, price = "0.99 $" },
					new GlobalCoinFunction.ShopCoinItem(){ coin = 11000, freecoin = 0, price = "2.99 $"},
					new GlobalCoinFunction.ShopCoinItem(){ coin = 19000, freecoin = 0 , price = "4.99 $"},
					new GlobalCoinFunction.ShopCoinItem(){ coin = 40000, freecoin = 0 , price = "9.99 $"},
					new GlobalCoinFunction.ShopCoinItem(){ coin = 210000, freecoin = 0 , price = "39.99 $"}
				}
			};
		}
		return coin_information;
	}

	public static void setCoinInformation ( GlobalCoinFunction.ShopCoinInformation information ){
        PlayerPrefs.SetString(coinInformationKey, JsonUtility.ToJson(information));
        PlayerPrefs.Save();
	}
}

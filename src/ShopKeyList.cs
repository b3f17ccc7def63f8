/*
 * Lists the three key packs sold for coins and performs a purchase. Buy checks the coin balance,
 * takes CoinPrice, adds Key through PlayLifePref.AddFullKey, refreshes the coin and life views,
 * and reports success or failure through onFinish.
 */
using System;
using UnityEngine;

public class ShopKeyList
{
	public class Item
	{
		public int Index;

		public int Key;

		public int CoinPrice;

		public void Buy(Action<bool> onFinish)
		{
			// Example: item 1 costs 50, so with 40 coins nothing changes and onFinish gets false.
			// onFinish is called in both branches, so it must not be null.
			if (GamePref.getCoin() >= CoinPrice)
			{
				GamePref.addCoin(-CoinPrice);

				PlayLifePref.AddFullKey(Key);

				CoinController.UpdateUIAll();
				PlayLifeViewController.UpdateUIAll();
				onFinish(true);
			}
			else
			{
				Debug.Log("Not enough Coin");
				onFinish(false);
			}
		}
	}

	public static ShopKeyList.Item[] Items = new ShopKeyList.Item[]
	{
		new ShopKeyList.Item
		{
			Index = 0,
			Key = 5,
			CoinPrice = 20
		},
		new ShopKeyList.Item
		{
			Index = 1,
			Key = 15,
			CoinPrice = 50
		},
		new ShopKeyList.Item
		{
			Index = 2,
			Key = 50,
			CoinPrice = 150
		}
	};
}

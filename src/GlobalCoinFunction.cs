/*
 * Supplies shop data. Coin, diamond and chest offers are fixed lists handed to the callback at
 * once. Package sales and armor prices come from FOnStatus.requestList and reach the callback only
 * inside the reply handler. Those two store their callbacks in static fields that are read when
 * the reply arrives, so a newer request redirects any pending reply to the newest callback.
 * StringToPackageSaleInformation parses package-sale text and turns any error into null.
 */
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.UI;

[Serializable]
public static class GlobalCoinFunction
{
	/// <summary>
	/// Calls back synchronously with five fixed offers. Prices are strings, some with a currency
	/// sign, and both highlighted indexes point at the first offer.
	/// </summary>
	public static void requestShopCoinValue(Action<ShopCoinInformation> returnValue)
	{
		returnValue (new ShopCoinInformation ()
			{
				BestPriceIndex = 0,
				MostPopularIndex = 0,
				items = new ShopCoinItem[]
				{
					new ShopCoinItem()
					{
						coin = 3500,
						freecoin = 0,
						price = "1"
					},
					new ShopCoinItem()
					{
						coin = 11000,
						freecoin = 0,
						price = "3"
					},
					new ShopCoinItem()
					{
						coin = 19000,
						freecoin = 250,
						price = "5"
					},
					new ShopCoinItem()
					{
						coin = 40000,
						freecoin = 500,
						price = "9.99 $"
					},
					new ShopCoinItem()
					{
						coin = 210000,
						freecoin = 2000,
						price = "39.99 $"
					},
				}
		}); 
	}

	public static Action<ShopPackageFunction.Information[]> returnpackagevalue;
	/// <summary>
	/// Saves the callback and asks the game server for its list "PackageSale" ("old:percent:sale"
	/// per package); an answer that does not read is not handed on.
	/// </summary>
	public static void requestShopPackageValue(Action<ShopPackageFunction.Information[]> returnSale)
	{
		returnpackagevalue = returnSale;
		FOnStatus.requestList("PackageSale", value => {
			// A reply that parses to null is dropped, so the callback is never called for it.
			ShopPackageFunction.Information[] sale = StringToPackageSaleInformation(value);
			if(sale != null)
			{
				returnpackagevalue(sale);
			}
		});
	}
	/// <summary>
	/// For "10:50:5;20:30:14;", the split yields two groups and two items: ("10", 50, "5") and
	/// ("20", 30, "14"). The array is returned only if it holds at least as many items as
	/// ShopPackageFunction.packagesInfo; otherwise the result is null.
	/// </summary>
	public static ShopPackageFunction.Information[] StringToPackageSaleInformation(string value)
	{
		//Old Price01:Sale Percent01:Sale Price01;Old Price02:Sale Percent02:Sale Price02;Old Price03:Sale Percent03:Sale Price03;
		try
		{
			// Empty groups, such as the one after the trailing ';', are skipped.
			ShopPackageFunction.Information[] items = value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(packageSaleValue => {
				// A group with fewer than three fields throws IndexOutOfRangeException, and a
				// non-integer percentage throws FormatException. Both, like a null value, end in
				// the catch and return null; fields after the third are ignored.
				string[] fields = packageSaleValue.Split(':');
				return new ShopPackageFunction.Information {
					oldPrice = fields[0].Trim(),
					sale_percentage = int.Parse(fields[1].Trim()),
					saled_price = fields[2].Trim()
				};
			}).ToArray();
			if(items == null)
			{
				return null;
			}
			if(items.Length < ShopPackageFunction.packagesInfo.Length)
			{
				return null;
			}
			return items;
		}
		catch(Exception)
		{
			return null;
		}
	}
	[Serializable]
	public class ShopCoinInformation
	{
		/// <summary>
		/// Both are indexes into items.
		/// </summary>
		public int BestPriceIndex;
		public int MostPopularIndex;
		public ShopCoinItem[] items;
	}
	[Serializable]
	public class ShopCoinItem
	{
		public int coin;
		public int freecoin;
		public string price;
	}

	/// <summary>
	/// Saves the callback and asks the game server for its list "ArmorPrice" (a JsonArray); without
	/// an answer the local prices stay.
	/// </summary>
	public static void requestShopArmorValue(Action<ArmorInformation[]> returnValue)
	{
		returncharacterValue = returnValue;
		// The text is read as a JsonArray of ArmorInformation and its items are passed on. Invalid
		// JSON makes JsonUtility.FromJson throw inside the reply handler, so the callback is not
		// reached.
		FOnStatus.requestList("ArmorPrice", json => returncharacterValue(JsonUtility.FromJson<JsonArray<ArmorInformation>>(json).items));
	}
	public static Action<ArmorInformation[]> returncharacterValue;
	[Serializable]
	public class ArmorInformation
	{
		public int Coin;
		public int DiamondPrice;
		public int VideoView;
		public string IAP;
		public string Saled_IAP;
		public float IAPSale;
	}
	[Serializable]
	public class ChestItem
	{
		public int Coin;
		public float ArmorPercentage;
		public int DiamondPrice;
	}
	/// <summary>
	/// Calls back synchronously with five fixed diamond offers; only the two largest include free
	/// diamonds.
	/// </summary>
	public static void requestShopDiamondValue(Action<ShopDiamondInformation> returnValue)
	{
		returnValue (new ShopDiamondInformation ()
			{
				items = new DiamondItem[]
				{
					new DiamondItem()
					{
						Diamond = 200,
						FreeDiamond = 0,
						IAP = "2",
					},
					new DiamondItem()
					{
						Diamond = 500,
						FreeDiamond = 0,
						IAP = "5",
					},
					new DiamondItem()
					{
						Diamond = 1000,
						FreeDiamond = 0,
						IAP = "10",
					},
					new DiamondItem()
					{
						Diamond = 2500,
						FreeDiamond = 375,
						IAP = "25.99 $",
					},
					new DiamondItem()
					{
						Diamond = 10000,
						FreeDiamond = 2000,
						IAP = "94.99 $",
					},
				}
			});
	}
	[Serializable]
	public class ShopDiamondInformation
	{
		public DiamondItem[] items;
	}
	[Serializable]
	public class DiamondItem
	{
		public int Diamond;
		public int FreeDiamond;
		public string IAP;
	}
	/// <summary>
	/// Calls back synchronously with three fixed chests, whose coin, armor percentage and diamond
	/// price rise together.
	/// </summary>
	public static void requestChestValue(Action<ChestItem[]> returnValue)
	{
		returnValue (new GlobalCoinFunction.ChestItem[]{
			new GlobalCoinFunction.ChestItem()
			{
				Coin = 1000,
				ArmorPercentage = 20f,
				DiamondPrice = 100,
			},
			new GlobalCoinFunction.ChestItem()
			{
				Coin = 2500,
				ArmorPercentage = 40f,
				DiamondPrice = 200,
			},
			new GlobalCoinFunction.ChestItem()
			{
				Coin = 4000,
				ArmorPercentage = 60f,
				DiamondPrice = 300,
			},
		});
	}
}

/*
 * Holds the chest catalogue: a standalone VIPChest and a lazily built array of three chests. The
 * array's rewards and prices start from built-in values, are overwritten by prices cached in
 * PlayerPrefs, and later by values fetched through GlobalCoinFunction.requestChestValue. Fetched
 * values are saved under "ChestPrice" and copied onto the array by position. Each Chest reads and
 * changes its owned count through ShopChestPref, keyed by its index, and loads its sprites from
 * Resources by name.
 */
using UnityEngine;

public static class ShopChestList
{
	private static ShopChestList.Chest[] _chests;

	/// <summary>
	/// VIPChest is not part of the chests array. Its index 0 means its owned count is the same
	/// stored value as the first array chest's.
	/// </summary>
	public static ShopChestList.Chest VIPChest = new ShopChestList.Chest
	{
		index = 0,
		NameID = "VIP Chest",
		Name = "VIP Chest",
		RewardCoin = 500,
		RewardChampion = 0,
		ResourceImage = "Chest 3",
		price = 100
	};

	public static ShopChestList.Chest[] chests
	{
		get
		{
			// _chests is assigned before the cached prices are applied, because
			// updatePriceInformation reads chests again and must get this array instead of
			// building another one.
			if (ShopChestList._chests == null)
			{
				ShopChestList._chests = new ShopChestList.Chest[]
				{
					new ShopChestList.Chest
					{
						index = 0,
						NameID = "Chest 1",
						Name = "Chest 1",
						RewardCoin = 1000,
						RewardChampion = 20f,
						ResourceImage = "Chest 1",
						price = 100
					},
					new ShopChestList.Chest
					{
						index = 1,
						NameID = "Chest 2",
						Name = "Chest 2",
						RewardCoin = 2500,
						RewardChampion = 40f,
						ResourceImage = "Chest 2",
						price = 200
					},
					new ShopChestList.Chest
					{
						index = 2,
						NameID = "Chest 3",
						Name = "Chest 3",
						RewardCoin = 4000,
						RewardChampion = 60f,
						ResourceImage = "Chest 3",
						price = 300
					}
				};

				
				updatePriceInformation(getPriceInformation());

				// The request is made only when the array is first built; when its callback runs,
				// the new values are saved and copied onto the chests.
				GlobalCoinFunction.requestChestValue(delegate (GlobalCoinFunction.ChestItem[] informations)
				{
					setPriceInformation(informations);
				});
			}
			return ShopChestList._chests;
		}
	}

	private static string ChestPriceKey = "ChestPrice";

	public static GlobalCoinFunction.ChestItem[] getPriceInformation()
	{
        string item_information = PlayerPrefs.GetString(ChestPriceKey, string.Empty);
        // return empty array if not have value
        var  information =JsonUtility.FromJson<JsonArray<GlobalCoinFunction.ChestItem>>(item_information)?.items;
		// A null wrapper, null items or an empty list all come back as an empty array, so
		// updatePriceInformation then changes nothing.
		if ( information == null || information.Length == 0 ){
			return new GlobalCoinFunction.ChestItem[0];
		}
		return information;
	}

	public static void setPriceInformation(GlobalCoinFunction.ChestItem[] chests)
	{
        PlayerPrefs.SetString(ChestPriceKey, JsonUtility.ToJson(new JsonArray<GlobalCoinFunction.ChestItem> { items = chests }));
        PlayerPrefs.Save();
		updatePriceInformation(chests);
	}

	private static void updatePriceInformation(GlobalCoinFunction.ChestItem[] informations)
	{
		// Entries are matched by position up to the shorter length. With two stored entries, only
		// chests 0 and 1 change, and chest 2 keeps its earlier values.
		for (int i = 0 ; i < Mathf.Min( chests.Length, informations.Length) ; i++ ){
			chests[i].RewardCoin 	= informations[i].Coin;
			chests[i].RewardChampion 	= informations[i].ArmorPercentage;
			chests[i].price 	= informations[i].DiamondPrice;
		}
	}

	public static ShopChestList.Chest getAvailableChest()
	{
		// Returns the first chest in array order with a positive owned count, or null when none is
		// owned.
		foreach (var currentChest in chests)
		{
			if (currentChest.getNumber() > 0)
			{
				return currentChest;
			}
		}
		return null;
	}

	public class Chest
	{
		public int index;
		public string NameID;
		public string Name;
		public string ResourceImage;
		public int RewardCoin;
		public float RewardChampion;
		public int price;

		public int getNumber()
		{
			return ShopChestPref.getChest(this.index);
		}

		public void addNumber(int add)
		{
			ShopChestPref.addChest(this.index, add);
		}

		public void Open()
		{
			// Passes a callback that does nothing.
			OpenChestPopupController.OpenChest(delegate
			{
			}, this);
		}

		public Sprite getImage()
		{
			// ResourceImage names a sprite under a Resources folder; getImageOpen loads the same
			// name with " Open" appended.
			return Resources.Load<Sprite>(ResourceImage);
		}

		public Sprite getImageOpen()
		{
			return Resources.Load<Sprite>(ResourceImage + " Open");
		}
	}
}

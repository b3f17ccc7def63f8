/*
 * Stores each chest's owned count in PlayerPrefs under "chest" followed by its index, saving after
 * every change.
 */
using UnityEngine;

public static class ShopChestPref
{
	private static string chestKey = "chest";

	public static int getChest(int ID)
	{
		return PlayerPrefs.GetInt(ShopChestPref.chestKey + ID, 0);
	}

	public static void addChest(int ID, int add)
	{
		// Clamped at zero: a count of 1 with add -3 is stored as 0.
		PlayerPrefs.SetInt(ShopChestPref.chestKey + ID, Mathf.Max(ShopChestPref.getChest(ID) + add, 0));
		PlayerPrefs.Save();
	}
}

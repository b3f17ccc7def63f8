/*
 * Stores the VIP price text and the local date of the last VIP chest; a chest is due once per
 * calendar day for VIP members.
 */
using UnityEngine;

public static class VIPMemberPref
{
	public static GameStringPreference Price = new GameStringPreference("VIPPrice", "4.99$");
	public static GameStringPreference TodayChest = new GameStringPreference("VIPChest", null);

	public static bool isAvailableVIPChestToday()
	{
		if (!GamePref.isVipMember.getValue())
		{
			return false;
		}
		string date = System.DateTime.Now.ToString("dd/MM/yyyy");
		return !TodayChest.getValue().Equals(date);
	}

	public static void OpenVIPChestToday(System.Action OnClosed)
	{
		string date = System.DateTime.Now.ToString("dd/MM/yyyy");
		// The date is recorded before opening, so a repeat check today returns false.
		TodayChest.setValue(date);

		OpenChestPopupController.OpenChest(() =>
		{
			OnClosed();
		}, ShopChestList.VIPChest);
	}
}

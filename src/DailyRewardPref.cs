/*
 * Keeps daily reward progress in PlayerPrefs as a day counter plus one key per calendar date,
 * formatted dd/MM/yyyy, which marks that day as rewarded.
 */
using UnityEngine;

public static class DailyRewardPref {

	private static string todayRewardKey = "todayReward";
	private static string todayRewardDayIDKey = "todayRewardDayID";

	public static bool isTodayRewarded() {
		string today = System.DateTime.Now.ToString("dd/MM/yyyy");
		return PlayerPrefs.HasKey(today);
	}
	public static void setTodayRewarded() {
		string today = System.DateTime.Now.ToString("dd/MM/yyyy");
		if (!PlayerPrefs.HasKey(today)) {
			setDayID(getDayID() + 1);
			PlayerPrefs.SetInt(today, 1);
			PlayerPrefs.Save();
		}
	}
	public static int getDayID() {
		string today = System.DateTime.Now.ToString("dd/MM/yyyy");
		// After today's reward, the stored counter has already moved forward, so subtracting 1
		// gives today's slot; for example, a stored 3 returns 2.
		return !PlayerPrefs.HasKey(today) ? PlayerPrefs.GetInt(todayRewardDayIDKey, 0) : PlayerPrefs.GetInt(todayRewardDayIDKey, 0) - 1;
	}
	public static void setDayID(int ID) {
		PlayerPrefs.SetInt(todayRewardDayIDKey, ID);
		PlayerPrefs.Save();
	}
}

using UnityEngine;

/// <summary>
/// The day the first-play bonus was last paid, as dd/MM/yyyy in device local time, so it is paid
/// once a calendar day.
/// </summary>
public static class FirstPlayPref
{
    static string rewardedDayKey = "FirstPlayDay";

    public static bool isTodayRewarded()
    {
        return PlayerPrefs.GetString(rewardedDayKey).Equals(System.DateTime.Now.ToString("dd/MM/yyyy"));
    }

    public static void setTodayRewarded()
    {
        PlayerPrefs.SetString(rewardedDayKey, System.DateTime.Now.ToString("dd/MM/yyyy"));
        PlayerPrefs.Save();
    }
}

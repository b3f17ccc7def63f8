/*
 * Stores the armor-notification counter in PlayerPrefs, defaulting to 0. Each set saves
 * immediately, so the count survives restarts.
 */
using UnityEngine;

public static class BuyArmorNotificationPref
{
    private static string ArmorNotificationCountKey = "ArmorNotificationCount";

    public static  int GetArmorNotificationCount()
    {
        return PlayerPrefs.GetInt(ArmorNotificationCountKey, 0);
    }

    public static void SetArmorNotificationCount(int Number)
    {
        PlayerPrefs.SetInt(ArmorNotificationCountKey, Number);
        PlayerPrefs.Save();
    }
}

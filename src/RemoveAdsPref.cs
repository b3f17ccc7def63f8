/*
 * Stores in PlayerPrefs whether ads are removed, and also reports them as removed for VIP members.
 * RemoveAds saves the flag, turns ads off and raises OnRemoveAd.
 */
using System;
using UnityEngine;

public static class RemoveAdsPref
{
    private static string RemoveAdsKey = "RemoveAds";
    /// <summary>
    /// Starts as an empty delegate, so it can be invoked when nothing has subscribed.
    /// </summary>
    public static Action OnRemoveAd = () => { };

    public static bool IsAdRemoved()
    {
        return PlayerPrefs.GetInt(RemoveAdsKey, 0) == 1 || GamePref.isVipMember.getValue();//O segundo valor adiciona a experiência VIP
    }

    public static void RemoveAds()
    {
        PlayerPrefs.SetInt(RemoveAdsKey, 1);
        PlayerPrefs.Save();
        GlobalFunction.showAds(false);
        OnRemoveAd();
    }
}

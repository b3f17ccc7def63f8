/*
 * Tracks whether banner ads are showing and hides them again when they appear for a user who
 * removed ads or is a VIP. Init registers the listener with GlobalFunction once.
 */
using System;
using UnityEngine;

public static class BannerAdsVisibility
{

    public static bool AdsVisible = false;

    public static Action<bool> OnBannerAdsVisibilityChange = (visible) =>
    {
        AdsVisible = visible;
        if (visible)
        {
            if(RemoveAdsPref.IsAdRemoved() || GamePref.isVipMember.getValue())
            {
                GlobalFunction.showAds(false);
            }
        }
    };

    /// <summary>
    /// Reads the field at call time, so reassigning OnBannerAdsVisibilityChange later still takes
    /// effect for the registered listener.
    /// </summary>
    public static Action<bool> OnBannerAdsVisibilityChangeListener = (visible) => { OnBannerAdsVisibilityChange(visible); };

    static bool Initialized = false;
    /// <summary>
    /// Repeated calls after the first do nothing, so the listener is registered only once.
    /// </summary>
    public static void Init()
    {
        if (Initialized)
        {
            return;
        }
        GlobalFunction.RequestBannerAdsVisibility(OnBannerAdsVisibilityChangeListener);
        Initialized = true;
    }

}

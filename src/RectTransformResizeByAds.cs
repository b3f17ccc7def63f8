/*
 * Lowers this RectTransform's top edge to leave room for a banner while BannerAdsVisibility
 * reports ads as visible, and restores it when they are hidden. Start applies the current state
 * with Force, then subscribes to the static visibility event. OnDestroy unsubscribes using the
 * stored delegate. isAdsShowing stops repeated notifications from reapplying the offset and from
 * raising OnDimensionChange again.
 */
using System;
using UnityEngine;
using UnityEngine.Events;


public class RectTransformResizeByAds : MonoBehaviour
{
    public UnityEvent OnDimensionChange = new UnityEvent();
    public bool isAdsShowing;
    private RectTransform _rectTransform;
    private RectTransform rectTransform
    {
        get
        {
            if (_rectTransform == null)
                _rectTransform = GetComponent<RectTransform>();
            return _rectTransform;
        }
    }

    void Start()
    {
        if (!isShowAds())
            NonAds(true);
        else
            ShowAds(true);

        BannerAdsVisibility.OnBannerAdsVisibilityChange += onVisibilityChange = (visible) =>
        {
            // The static event outlives this component; OnDestroy removes the handler.
            if (this != null)
            {
                if (!isShowAds())
                    NonAds();
                else
                    ShowAds();
            }
        };
    }

    /// <summary>
    /// Holds the subscribed lambda so that the same instance can be removed in OnDestroy.
    /// </summary>
    private Action<bool> onVisibilityChange;

    void OnDestroy()
    {
        BannerAdsVisibility.OnBannerAdsVisibilityChange -= onVisibilityChange;
    }

    private bool isShowAds()
    {
        return BannerAdsVisibility.AdsVisible;
    }

    private void NonAds(bool Force = false)
    {
        if (!isAdsShowing && !Force) return;
        isAdsShowing = false;
        // A top offset of 0 puts the top edge back on its anchor.
        rectTransform.offsetMax = new Vector2(rectTransform.offsetMax.x, 0f);
        OnDimensionChange.Invoke();
    }

    private void ShowAds(bool Force = false)
    {
        if (isAdsShowing && !Force) return;
        isAdsShowing = true;
        RectTransform canvasRect = UniGOFunc.getParent(transform, typeof(Canvas)).GetComponent<RectTransform>();

        // The banner band is 100/720 of the canvas height, so a canvas 1440 units tall reserves
        // 200 units.
        float adsRectHeight = canvasRect.rect.height * (100 / 720f);
        rectTransform.offsetMax = new Vector2(rectTransform.offsetMax.x, -adsRectHeight);
        OnDimensionChange.Invoke();
    }

    public static float GetBannerAdsPixelHeight()
    {
        // Converts screen height to density-independent units. For example, 1920 px at 480 dpi
        // gives 640, which selects the 50-unit banner, returned as 50 * 3 = 150 px.
        float deviceDPS = Screen.height / Screen.dpi * 160;

        float bannerHeight;
        if (deviceDPS <= 400)
            bannerHeight = 32f;
        else if (deviceDPS <= 720)
            bannerHeight = 50f;
        else
            bannerHeight = 90f;

        return bannerHeight * (Screen.dpi / 160);
    }

    static public void RequestBannerAdsVisibility(Action<bool> returnVisibility)
    {
    }
}

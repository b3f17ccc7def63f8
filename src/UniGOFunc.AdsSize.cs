// UniGOFunc's popup that keeps clear of the banner, in its own file as it needs the banner's state.
using UnityEngine;

public static partial class UniGOFunc
{
    /// <summary>
    /// Like InstantiatePopup, and the popup keeps clear of the banner ad while one shows
    /// (RectTransformResizeByAds on its root).
    /// </summary>
    public static T InstantiatePopupAdsSize<T>(string resourceName) where T : Component
    {
        T popup = InstantiatePopup<T>(resourceName);
        if (popup.GetComponent<RectTransformResizeByAds>() == null)
        {
            popup.gameObject.AddComponent<RectTransformResizeByAds>();
        }
        return popup;
    }
}

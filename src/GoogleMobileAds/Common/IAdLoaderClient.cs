using System;

namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    // Interface for service that handles loading ads on the native side.
    public interface IAdLoaderClient
    {
        /// <summary>
        /// Failures are reported here. Custom native template ads that load arrive through the next
        /// event.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs>OnCustomNativeTemplateAdLoaded;

        // Requests an ad.  Any loaded ads will be returned via the callback associated with this
        // object.
        void LoadAd(AdRequest request);
    }
}

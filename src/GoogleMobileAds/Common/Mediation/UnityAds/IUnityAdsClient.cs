/*
 * Contract for passing a GDPR consent flag to the Unity Ads mediation client.
 */
using UnityEngine;

namespace GoogleMobileAds.Common.Mediation.UnityAds
{
    public interface IUnityAdsClient
    {
        void SetGDPRConsentMetaData(bool consent);
    }
}

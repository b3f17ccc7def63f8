using GoogleMobileAds.Api.Mediation.Vungle;
using System;
using UnityEngine;

namespace GoogleMobileAds.Common.Mediation.Vungle
{
    /// <summary>
    /// The consent status is always sent together with the version of the consent message shown.
    /// </summary>
    public interface IVungleClient {
        // Set whether or not the user has consent for personalized ads.
        void UpdateConsentStatus(VungleConsent consentStatus, string consentMessageVersion);

        // Get current consent status
        VungleConsent GetCurrentConsentStatus();

        // Get last consent message version. Returns empty string if no consent update call has been made
        String GetCurrentConsentMessageVersion();
    }
}

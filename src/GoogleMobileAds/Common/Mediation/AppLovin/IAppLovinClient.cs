using UnityEngine;

namespace GoogleMobileAds.Common.Mediation.AppLovin
{
    /// <summary>
    /// Platform hook for setting up AppLovin mediation and passing the consent and age flags.
    /// </summary>
    public interface IAppLovinClient {
        void Initialize();

        // Set whether or not the user has consent for personalized ads. Ad Mob
        // mediation adapters should set this value.
        void SetHasUserConsent(bool hasUserConsent);

        // Set whether or not the user is age restricted. Ad Mob mediation
        // adapters should set this value.
        void SetIsAgeRestrictedUser(bool isAgeRestrictedUser);
    }
}

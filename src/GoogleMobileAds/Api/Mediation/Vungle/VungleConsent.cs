namespace GoogleMobileAds.Api.Mediation.Vungle
{

    // Enumeration that represents the consent of the user.
    public enum VungleConsent
    {
        /// <summary>
        /// UNKNOWN = 0, so it is the value of an unset field.
        /// </summary>
        UNKNOWN = 0,
        ACCEPTED = 1,
        DENIED = 2
    }
}

/*
 * Google Mobile Ads gender values: Unknown is 0, then Male and Female.
 */
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }
}

/// <summary>
/// Game-wide settings.
/// </summary>
public static class GlobalVariable
{
    /// <summary>
    /// The fewest seconds between two interstitial ads.
    /// </summary>
    public static float timerad = 30f;
}

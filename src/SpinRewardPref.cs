using UnityEngine;

/// <summary>
/// Measures seconds since the last free-spin reset using unscaled time, so changes to timeScale do
/// not affect it. rootTimePoint starts at 0, so the first wait counts from game start.
/// </summary>
public static class SpinRewardPref
{
    private static float rootTimePoint;

    /// <summary>
    /// 20 minutes, in seconds.
    /// </summary>
    public static float spinWaitTime = 20 * 60f;

    public static bool disablePopup;

    public static float getSpinTime()
    {
        return Time.unscaledTime - rootTimePoint;
    }

    public static void resetSpinTime()
    {
        disablePopup = false;
        rootTimePoint = Time.unscaledTime;
    }
}

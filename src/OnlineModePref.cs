using System;

/// <summary>
/// Whether the online features show: the online button's art, the VIP button and the VIP-only
/// outfits. Listeners of OnModeChange refresh when it changes.
/// </summary>
public static class OnlineModePref
{
    public static GameBooleanPreference isOnlineMode = new GameBooleanPreference("OnlineMode", false);

    public static Action OnModeChange = () => { };

    /// <summary>
    /// Run by every start menu: this build has its online features, so the mode is turned on.
    /// </summary>
    public static void Init()
    {
        if (!isOnlineMode.getValue())
        {
            isOnlineMode.setValue(true);
            OnModeChange();
        }
    }
}

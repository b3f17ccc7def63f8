/// <summary>
/// One saved flag per tutorial step, set once the step is done.
/// </summary>
public static class GuidePref
{
    public static GameBooleanPreference isStartGuided = new GameBooleanPreference("GuideStart", false);
    public static GameBooleanPreference isAimingGuided = new GameBooleanPreference("GuideAiming", false);
    public static GameBooleanPreference isBoomGuided = new GameBooleanPreference("GuideBoom", false);
    public static GameBooleanPreference isItemGuided = new GameBooleanPreference("GuideItem", false);
}

/// <summary>
/// Wraps one PlayerPrefs key holding 1 for true and 0 for false; every set saves at once.
/// </summary>
public class GameBooleanPreference
{
    GameIntegerPreference preference;
    public GameBooleanPreference(string key, bool defaultValue = false)
    {
        preference = new GameIntegerPreference(key, defaultValue ? 1 : 0);
    }
    public bool getValue()
    {
        return preference.getValue() == 1;
    }
    public void setValue(bool value)
    {
        preference.setValue(value ? 1 : 0);
    }
}

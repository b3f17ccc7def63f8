using UnityEngine;

/// <summary>
/// Wraps one PlayerPrefs int key; every set saves at once.
/// </summary>
public class GameIntegerPreference
{
    string key;
    int defaultValue;
    public GameIntegerPreference(string key, int defaultValue = 0)
    {
        this.key = key;
        this.defaultValue = defaultValue;
    }
    public int getValue()
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }
    public void setValue(int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }
}

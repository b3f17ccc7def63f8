using UnityEngine;

/// <summary>
/// The name the player goes by online; empty until one is chosen.
/// </summary>
public static class FOnUsername
{
    public static string getUsername()
    {
        return PlayerPrefs.GetString("OnlineUsername", "");
    }

    public static void setUsername(string name)
    {
        PlayerPrefs.SetString("OnlineUsername", name);
        PlayerPrefs.Save();
    }
}

using UnityEngine;

/// <summary>
/// Counts the achievements' progress, saved per asset under "Achievement." + its Resources name.
/// When a count reaches the asset's maximumValue the achievement pays its bonus coins, resets and
/// counts again. Events with no asset (high score, all-in) are only counted.
/// </summary>
public class ArchievementList
{
    static ArchievementList _instance;
    public static ArchievementList instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ArchievementList();
            }
            return _instance;
        }
    }

    public bool addBuyCoinsAchievement(int value)
    {
        return add("BuyCoinsAchievement", value);
    }

    public bool addHighScoreArchievement(int value)
    {
        return add("HighScoreAchievement", value);
    }

    public bool addPlayMultiplayerModeAchievement(int value)
    {
        return add("PlayMultiplayerModeAchievement", value);
    }

    public bool addWinMultiplayerModeAchievement(int value)
    {
        return add("WinMultiplayerModeAchievement", value);
    }

    public bool addWinSurvivalAchievement(int value)
    {
        return add("WinSurvivalAchievement", value);
    }

    public bool addOnlinePlayAllinAchievement(int value)
    {
        return add("OnlinePlayAllinAchievement", value);
    }

    /// <summary>
    /// The server granted the reward of a top-list rank (0 is the first): the asset of that rank
    /// ("OnlineTopAchievement1" to "OnlineTopAchievement5") completes at once.
    /// </summary>
    public bool setOnlineTopAchievement(byte rank)
    {
        string name = "OnlineTopAchievement" + (rank + 1);
        ArchievementInterface achievement = Resources.Load<ArchievementInterface>(name);
        return achievement != null && add(name, achievement.maximumValue);
    }

    /// <summary>
    /// Returns true when this count completes the achievement.
    /// </summary>
    bool add(string name, int value)
    {
        ArchievementInterface achievement = Resources.Load<ArchievementInterface>(name);
        GameIntegerPreference progress = new GameIntegerPreference("Achievement." + name, 0);
        int count = progress.getValue() + value;
        if (achievement != null && count >= achievement.maximumValue)
        {
            progress.setValue(0);
            GamePref.addCoin(achievement.getBonusCoin());
            achievement.resetArchievement();
            return true;
        }
        progress.setValue(count);
        return false;
    }
}

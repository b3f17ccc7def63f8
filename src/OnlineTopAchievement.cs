/*
 * Defines an achievement for reaching an online top rank, whose coin bonus can be replaced by
 * amounts the server sends. OnlineTopAchievementPref saves each received amount in PlayerPrefs
 * under "OTA" plus its array index, and getBonusCoin reads the key for its own rank, falling back
 * to the asset's bonusCoin.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "OnlineTopAchievement", menuName = "StickmanArcher/Achievement_OnlineTopAchievement", order = 1)]
public class OnlineTopAchievement : ArchievementInterface
{
    public int rank = 0;

    public override string description()
    {
        // rank is zero-based but shown one-based, so rank 0 displays as 1.
        return String.Format(GameLanguage.getText("AchievementOnlineTopRank"), rank + 1);
    }

    /// <summary>
    /// The coins the server set for this rank (saved by OnlineTopAchievementPref), else the
    /// asset's own.
    /// </summary>
    public override int getBonusCoin()
    {
        return PlayerPrefs.GetInt("OTA" + rank, bonusCoin);
    }

    public override void resetArchievement()
    {
    }
}

public static class OnlineTopAchievementPref
{
    [Serializable]
    public class Achieve
    {
        public int coin;

    }

    private static bool requested = false;
    public static void UpdateOnlineTopAchievement()
    {
        if (requested)
            return;
        // The server's array order defines the rank keys: element i is saved as OTA plus i.
        GlobalFunction.requestOnlineTopAchievement(achieves =>
        {
            for (int i = 0; i < achieves.Length; i++)
            {
                PlayerPrefs.SetInt("OTA" + i, achieves[i].coin);
            }
            PlayerPrefs.Save();
        });
    }
}

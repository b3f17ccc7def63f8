/*
 * Achievement asset for online multiplayer wins: its localized description is formatted with
 * maximumValue, and reset does nothing.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "WinMultiplayerModeAchievement", menuName = "StickmanArcher/Achievement_WinMultiplayerModeAchievement", order = 1)]
public class WinMultiplayerModeAchievement : ArchievementInterface
{
    public override string description()
    {
        return string.Format(GameLanguage.getText("AchievementOnlineWinMultiplayer"), maximumValue);
    }

    public override void resetArchievement()
    {
    }
}

/*
 * Achievement asset for online survival wins: its localized text is formatted with maximumValue,
 * and reset does nothing.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "WinSurvivalAchievement", menuName = "StickmanArcher/Achievement_WinSurvivalAchievement", order = 1)]
public class WinSurvivalAchievement : ArchievementInterface
{
    public override string description()
    {
        return string.Format(GameLanguage.getText("AchievementOnlineWinSurvival"), maximumValue);
    }

    public override void resetArchievement()
    {
    }
}

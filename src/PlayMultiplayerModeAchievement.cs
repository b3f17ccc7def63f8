/*
 * An achievement asset, creatable from the editor menu, whose description inserts maximumValue
 * into a localized text; resetting it does nothing.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlayMultiplayerModeAchievement", menuName = "StickmanArcher/Achievement_PlayMultiplayerModeAchievement", order = 1)]
public class PlayMultiplayerModeAchievement : ArchievementInterface {

    public override string description()
    {
        return string.Format(GameLanguage.getText("AchievementOnlinePlayMultiplayer"), maximumValue);
    }

    public override void resetArchievement()
    {
        
    }
}

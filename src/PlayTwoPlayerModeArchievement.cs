/*
 * An achievement asset, creatable from the editor menu, whose description inserts maximumValue
 * into a localized text; resetting it does nothing.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "PlayTwoPlayerModeArchievement", menuName = "StickmanArcher/Achievement_PlayTwoPlayerModeArchievement", order = 1)]
public class PlayTwoPlayerModeArchievement : ArchievementInterface {

    public override string description()
    {
        return string.Format(GameLanguage.getText("AchievementPlayTwoPlayerMode"),maximumValue);
    }

    public override void resetArchievement()
    {
        
    }
}

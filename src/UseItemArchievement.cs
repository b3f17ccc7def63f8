/*
 * An achievement whose text fills the localized template with its target count; resetting keeps no
 * state.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "UseItemArchievement", menuName = "StickmanArcher/Achievement_UseItemArchievement", order = 1)]
public class UseItemArchievement : ArchievementInterface
{
    public override string description()
    {
        return string.Format(GameLanguage.getText("AchievementUseItem"), this.maximumValue);
    }

    public override void resetArchievement()
    {
    }
}

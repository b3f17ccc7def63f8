/*
 * An achievement asset, made from the asset menu, whose description puts maximumValue into the {0}
 * slot of the localized kill-enemy text.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "KillEnemyArchievement", menuName = "StickmanArcher/Achievement_KillEnemyArchievement", order = 1)]
public class KillEnemyArchievement : ArchievementInterface {
    public override string description()
    {
        return string.Format(GameLanguage.getText("AchievementKillEnemy"), this.maximumValue);
    }

    public override void resetArchievement()
    {
        
    }
}

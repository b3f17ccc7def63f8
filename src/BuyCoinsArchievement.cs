/*
 * An achievement asset, created from the asset menu, whose description is localized text and whose
 * reset does nothing.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BuyCoinsAchievement", menuName = "StickmanArcher/Achievement_BuyCoinsAchievement", order = 1)]
public class BuyCoinsArchievement : ArchievementInterface 
{
	public override string description(){
		return GameLanguage.getText("AchievementBuyCoins");
	}

	public override void resetArchievement(){

	}
}

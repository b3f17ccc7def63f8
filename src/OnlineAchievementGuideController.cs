/*
 * Fills five texts, each with the localized rank text for ranks 1 to 5 followed by the bonus coins
 * from the matching OnlineTopAchievement asset in Resources. Only ranks 1 to 3 get the "+ 1"
 * suffix.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineAchievementGuideController : MonoBehaviour {

    public Text Top1;
    public Text Top2;
    public Text Top3;
    public Text Top4;
    public Text Top5;

    private void Start()
    {
        // A missing resource makes Load return null, so getBonusCoin would throw here.
        Top1.text = string.Format(GameLanguage.getText("OnlineTopPlayerRewardText"), 1) + " " + Resources.Load<OnlineTopAchievement>("OnlineTopAchievement1").getBonusCoin() + "          + 1";
        Top2.text = string.Format(GameLanguage.getText("OnlineTopPlayerRewardText"), 2) + " " + Resources.Load<OnlineTopAchievement>("OnlineTopAchievement2").getBonusCoin() + "          + 1";
        Top3.text = string.Format(GameLanguage.getText("OnlineTopPlayerRewardText"), 3) + " " + Resources.Load<OnlineTopAchievement>("OnlineTopAchievement3").getBonusCoin() + "          + 1";
        Top4.text = string.Format(GameLanguage.getText("OnlineTopPlayerRewardText"), 4) + " " + Resources.Load<OnlineTopAchievement>("OnlineTopAchievement4").getBonusCoin();
        Top5.text = string.Format(GameLanguage.getText("OnlineTopPlayerRewardText"), 5) + " " + Resources.Load<OnlineTopAchievement>("OnlineTopAchievement5").getBonusCoin();
    }
}

/*
 * A popup offering a free trial of a random unbought armor in exchange for a rewarded video.
 * ShowNotification creates the popup and assigns Armor before Start fills the title, health and
 * skill texts. After a successful video, it counts the trial, sets the armor as the trial weapon,
 * hides the popup and starts the playing scene. Once a trial has been taken, both availability
 * helpers report nothing.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.Assertions;

public class CharacterFreeTrialController : MonoBehaviour {

	[System.NonSerialized]
	public  ShopArmorList.Armor Armor;
	public Transform AnimationImage;
	public Text Title;
	public Text HealthText;
	public Text SkillText;
    public Popup popup;
    /// <summary>
    /// A static field that is never saved, so it limits trials only until the app restarts.
    /// </summary>
    public static int TrialCount = 0;

	void Start () 
	{
		ShopCharacterAnimationImageController imagePrefab = Armor.getAnimationImage ();
		ShopCharacterAnimationImageController image = Instantiate(imagePrefab, AnimationImage, false);
		image.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
		Title.text = string.Format (GameLanguage.getText ("CharacterFreeTrialTitle"), Armor.name);
		HealthText.text = Mathf.RoundToInt(100+Armor.boostHealth).ToString();
		SkillText.text = Armor.SkillDescription;
    }

    public void ButtonClicked()
    {
        // The first callback does nothing, and only a successful result acts. On failure the popup
        // stays open.
        GlobalFunction.itemVideoRewardAds(()=> { },
            (success)=>{

                if (success)
                {
                    TrialCount++;
                    ShopArmorList.setWeaponTrial(Armor.index);
                    popup.hide();
                    SceneManager.playingScene();
                }
            });
    }

	void OnDisable()
	{
		Destroy (gameObject);
	}

	public static CharacterFreeTrialController ShowNotification()
	{
        var instance = UniGOFunc.InstantiatePopupAdsSize<CharacterFreeTrialController> ("Character Free Trial");
		var armor = ShopArmorList.armors.Where(a =>  
			{
				return !a.isHasBought();
			}).OrderBy (a => Random.Range(0, 1000) ).LastOrDefault ();

        instance.Armor = armor;
        // When every armor is already bought, the last armor in the list is offered.
        if (instance.Armor == null) instance.Armor = ShopArmorList.armors[ShopArmorList.armors.Length - 1];
        return instance;
	}

	public static bool isNotificationAvailable()
	{
        // Only one trial is offered per session, counted by TrialCount.
        if (TrialCount>0) return false;
        var armor = ShopArmorList.armors.Where(a => 
			{
				return !a.isHasBought();
			}).LastOrDefault ();
		return armor != null;
	}

    public static int getNotificationCount()
    {
        if (TrialCount > 0) return 0;
        return ShopArmorList.armors.Where(a =>
        {
            return !a.isHasBought();
        }).Count();
    }
}

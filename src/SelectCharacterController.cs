using System.Linq;
using UnityEngine;

/// <summary>
/// The character-select scene: browses the outfits on the character view, which equips an owned
/// one. Play starts the match: in two-player mode the left player picks first, then the right;
/// in level mode it opens the level select. Try and BuyAds are reached after their ad.
/// </summary>
public class SelectCharacterController : MonoBehaviour
{
    public static bool SinglePlayer = true;
    /// <summary>
    /// In two-player mode, whose outfit is being picked: 0 the left player, else the right.
    /// </summary>
    public static int TwoPlayerSelectState;
    public const string TwoPlayerScene = "TwoPlayer";

    public CharacterViewController view;
    public GameObject levelSelect;
    int armorID;

    void Start()
    {
        TwoPlayerSelectState = 0;
        armorID = SinglePlayer ? ShopArmorList.armors.ToList().IndexOf(ShopArmorList.getCurrentArmor()) : ShopArmorList.TwoPlayerArmorLeft.getValue();
        view.SetView(armorID);
    }

    public void Next()
    {
        armorID = (armorID + 1) % ShopArmorList.armors.Length;
        view.SetView(armorID);
    }

    public void Play()
    {
        if (!SinglePlayer && TwoPlayerSelectState == 0)
        {
            TwoPlayerSelectState = 1;
            // Shown again even when it is the same outfit, so it is equipped for the right player.
            view.UpdateUI(armorID);
        }
        else if (!SinglePlayer)
        {
            SceneManager.LoadScene(TwoPlayerScene);
        }
        else if (LvLSelectManager.IsLvLMode())
        {
            levelSelect.SetActive(true);
        }
        else
        {
            SceneManager.playingScene();
        }
    }

    /// <summary>
    /// One match in the playing scene with the outfit shown.
    /// </summary>
    public void Try()
    {
        SceneManager.trialScene(0, armorID);
    }

    /// <summary>
    /// One watched ad toward the outfit shown; it is bought once enough are watched.
    /// </summary>
    public void BuyAds()
    {
        ShopArmorList.Armor armor = ShopArmorList.armors[armorID];
        armor.pref.addAds(1);
        if (armor.pref.getAds() >= armor.video)
        {
            armor.pref.buy();
        }
        view.UpdateUI(armorID);
    }
}

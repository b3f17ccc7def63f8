// SceneManager's trial match, in its own file as it needs the shop's outfit list (ShopArmorList).
public static partial class SceneManager
{
    /// <summary>
    /// One match in the playing scene with a weapon or an outfit the player may not own; 0, the
    /// starting weapon or outfit, means none is tried. The outfit trial is ShopArmorList's, which
    /// the playing scene ends after one match.
    /// </summary>
    public static void trialScene(int weaponID, int armorID)
    {
        if (armorID > 0)
        {
            ShopArmorList.setWeaponTrial(armorID);
        }
        load(PlayingScene);
        if (weaponID > 0)
        {
            trialWeaponID = weaponID;
        }
    }
}

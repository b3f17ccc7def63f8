/*
 * An achievement tied to one weapon, whose index is kept in a preference. Resetting picks the
 * weapon, and the description names it along with the target count.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "UseWeaponKillEnemyArchievement", menuName = "StickmanArcher/Achievement_UseWeaponKillEnemyArchievement", order = 1)]
public class UseWeaponKillEnemyArchievement : ArchievementInterface
{
    /// <summary>
    /// This is kept out of the asset; the value lives in the preference and defaults to index 0.
    /// </summary>
    [System.NonSerialized]
    public GameIntegerPreference weaponID = new GameIntegerPreference("Achievement_WeaponID", 0);

    public override string description()
    {
        WeaponPref.WeaponProperty weapon = WeaponPref.weapons[weaponID.getValue()];
        return string.Format(GameLanguage.getText("AchievementUseWeaponKillEnemy"), weapon.name, this.maximumValue);
    }

    public override void resetArchievement()
    {
        WeaponPref.WeaponProperty[] ownedWeapons = WeaponPref.weapons.Where(wp => wp.isTakeOwn()).ToArray();
        WeaponPref.WeaponProperty[] notOwnedWeapons = WeaponPref.weapons.Where(wp => !wp.isTakeOwn()).ToArray();

        WeaponPref.WeaponProperty randomWeapon = ownedWeapons[UnityEngine.Random.Range(0, ownedWeapons.Length)];
        // Range(0, 2) yields 0 or 1, so about half the time, when any weapon is unowned, the
        // cheapest unowned one replaces the random owned pick.
        if (notOwnedWeapons.Length > 0 && UnityEngine.Random.Range(0, 2) == 0)
        {
            randomWeapon = notOwnedWeapons.OrderBy(wp => wp.price).FirstOrDefault();
        }

        int weaponID = WeaponPref.weapons.ToList().IndexOf(randomWeapon);
        this.weaponID.setValue(weaponID);
    }
}

/*
 * Holds the fixed table of shop weapons and keeps each weapon's ownership and the single active
 * choice in PlayerPrefs. The active choice is one stored index compared with each weapon's index.
 * Setting a weapon active therefore deactivates all the others, and index 0 counts as active while
 * nothing is stored. getCurrentActiveWeapon lets a running trial override that choice, and
 * GetNextUseWeapon turns the result into an array position. Purchases go through buy, which
 * charges GamePref coins unless it is free.
 */
using System.Linq;
using UnityEngine;

public static class WeaponPref
{
    /// <summary>
    /// One int for the whole game: the index of the active weapon, read as 0 when unset.
    /// </summary>
    private static string weaponActiveKey = "WP.a";
    /// <summary>
    /// Prefix; each weapon's ownership flag lives under the prefix plus resourceName, for example
    /// WP.tStickmanAxe.
    /// </summary>
    private static string weaponTakeOwnKey = "WP.t";

    /// <summary>
    /// Relies on reference equality: trial weapon 3 gives 3, and a null active weapon gives -1.
    /// </summary>
    public static int GetNextUseWeapon()
    {
        return weapons.ToList().IndexOf(getCurrentActiveWeapon());
    }

    /// <summary>
    /// Returns the weapon on trial for this match (SceneManager.trialScene), else the first weapon
    /// whose index equals the stored active index, or null if none does.
    /// </summary>
    public static WeaponPref.WeaponProperty getCurrentActiveWeapon()
    {
        if (SceneManager.trialWeaponID >= 0)
        {
            return weapons[SceneManager.trialWeaponID];
        }
        // Indices in the table are unique, so at most one entry matches; a stored 12 matches none
        // and yields null.
        foreach (var weaponProperty in weapons)
        {
            if (weaponProperty.isActive())
            {
                return weaponProperty;
            }
        }

        return null;
    }

    public class WeaponProperty
    {
        public string resourceName;
        public string name;
        public string delayDescribe;
        public string superDamageDescribe;
        public int index;
        public int price;
        public float damage;
        public bool isVIP;

        /// <summary>
        /// isVIP is not a parameter; it stays false unless an object initializer sets it.
        /// </summary>
        public WeaponProperty(int index, string resourceName, string name, int price, float damage,
            string delayDescribe, string superDamageDescribe)
        {
            this.index = index;
            this.resourceName = resourceName;
            this.price = price;
            this.name = name;
            this.damage = damage;
            this.delayDescribe = delayDescribe;
            this.superDamageDescribe = superDamageDescribe;
        }

        public bool isActive()
        {
            return PlayerPrefs.GetInt(weaponActiveKey, 0) == index;
        }

        public void setActive()
        {
            PlayerPrefs.SetInt(weaponActiveKey, index);
            PlayerPrefs.Save();
        }

        public bool isTakeOwn()
        {
            // There are three routes to ownership: index 0, a stored flag equal to 1, or a VIP
            // weapon while the player is a VIP member.
            return index == 0 || PlayerPrefs.GetInt(weaponTakeOwnKey + resourceName) == 1 ||
                   (isVIP && GamePref.isVipMember.getValue());
        }

        public bool buy(bool free = false)
        {
            if (free)
            {
                PlayerPrefs.SetInt(weaponTakeOwnKey + resourceName, 1);
                PlayerPrefs.Save();
                return true;
            }

            // With 30000 coins the axe, priced 30000, succeeds and leaves 0; with 29999 nothing is
            // written and false is returned.
            if (GamePref.getCoin() >= price)
            {
                PlayerPrefs.SetInt(weaponTakeOwnKey + resourceName, 1);
                GamePref.addCoin(-price);
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Built once at class initialization, so names and power texts use the language current when
    /// WeaponPref is first used. Each entry's index equals its array position.
    /// </summary>
    public static WeaponProperty[] weapons = new[]
    {
        new WeaponProperty(0, "StickmanArcher1", GameLanguage.getText("ShopWeaponArcherName"), 1000, 0.3f, "0.3s",
            "x2 " + "<color=#73d0de>" + GameLanguage.getText("ShopWeaponPropertyPowerTypeNumber") + "</color>"),
        new WeaponProperty(1, "StickmanAxe", GameLanguage.getText("ShopWeaponAxeName"), 30000, 0.5f, "0.35s",
            "x2 " + "<color=#73d0de>" + GameLanguage.getText("ShopWeaponPropertyPowerTypeDamage") + "</color>"),
        new WeaponProperty(2, "StickmanKnife", GameLanguage.getText("ShopWeaponKnifeName"), 20000, 0.5f, "0.25s",
            "x2 " + "<color=#73d0de>" + GameLanguage.getText("ShopWeaponPropertyPowerTypeNumber") + "</color>"),
        new WeaponProperty(3, "StickmanTenis", GameLanguage.getText("ShopWeaponTenisName"), 6000, 0.2f, "0.12s",
            "x2 " + "<color=#73d0de>" + GameLanguage.getText("ShopWeaponPropertyPowerTypeDamage") + "</color>"),
        new WeaponProperty(4, "StickmanSpear", GameLanguage.getText("ShopWeaponSpearName"), 12000, 0.3f, "0.15s",
            "x2 " + "<color=#73d0de>" + GameLanguage.getText("ShopWeaponPropertyPowerTypeDamage") + "</color>"),
        new WeaponProperty(5, "StickmanGrenade", GameLanguage.getText("ShopWeaponGrenadeName"), 80000, 1.0f, "0.5s",
            "x3 " + "<color=#73d0de>" + GameLanguage.getText("ShopWeaponPropertyPowerTypeNumber") + "</color>"),
        new WeaponProperty(6, "StickmanMagicCard", GameLanguage.getText("ShopWeaponMagicCardName"), 25000, 0.4f,
            "0.25s",
            "x3 " + "<color=#73d0de>" + GameLanguage.getText("ShopWeaponPropertyPowerTypeNumber") + "</color>"),
        new WeaponProperty(7, "StickmanBrick", GameLanguage.getText("ShopWeaponBrickName"), 45000, 0.6f, "0.3s",
            "x2 " + "<color=#73d0de>" + GameLanguage.getText("ShopWeaponPropertyPowerTypeDamage") + "</color>"),
        new WeaponProperty(8, "StickmanBottle", GameLanguage.getText("ShopWeaponBottleName"), 8000, 0.3f, "0.2s",
            "x2 " + "<color=#73d0de>" + GameLanguage.getText("ShopWeaponPropertyPowerTypeDamage") + "</color>")
        {
            isVIP = false
        },
        new WeaponProperty(9, "StickmanShovel", GameLanguage.getText("ShopWeaponShovelName"), 40000, 0.6f, "0.4s",
            "x2 " + "<color=#73d0de>" + GameLanguage.getText("ShopWeaponPropertyPowerTypeDamage") + "</color>")
        {
            isVIP = false
        }
    };
}

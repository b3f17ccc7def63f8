/*
 * Shop package asset that grants a set of weapons named by resourceName, with its prices and sale
 * value read from ShopPackageFunction.packagesInfo at itemID. Buying grants every listed weapon
 * that exists, for free, and makes each one active in turn, so the last one found stays active.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "WeaponsPackage", menuName = "StickmanArcher/WeaponsPackage", order = 1)]
public class WeaponsPackage : ShopPackageInterface
{
    public int itemID;
    public string[] weapons;

    public override string oldPrice()
    {
        return ShopPackageFunction.packagesInfo[itemID].oldPrice.getValue();
    }

    public override string newPrice()
    {
        return ShopPackageFunction.packagesInfo[itemID].newPrice.getValue();
    }

    public override int sale()
    {
        return ShopPackageFunction.packagesInfo[itemID].sale.getValue();
    }

    public override void buyPackage()
    {
        foreach (var weapon in weapons)
        {
            // Names match case-insensitively; a name with no weapon is logged and skipped.
            var property = WeaponPref.weapons.FirstOrDefault(wp =>
                wp.resourceName.Equals(weapon, System.StringComparison.OrdinalIgnoreCase));
            if (property != null)
            {
                property.buy(true);
                property.setActive();
            }
            else
            {
                Debug.LogError($"Not found weapon {weapon}");
            }
        }
    }

    public override bool isAvailableToBuy()
    {
        // Stops at the first name with no weapon, returning false, or at the first unowned one,
        // returning true; all owned or an empty list gives false.
        foreach (var weapon in weapons)
        {
            var property = WeaponPref.weapons.FirstOrDefault(wp =>
                wp.resourceName.Equals(weapon, System.StringComparison.OrdinalIgnoreCase));
            if (property == null)
            {
                return false;
            }

            if (!property.isTakeOwn())
            {
                return true;
            }
        }

        return false;
    }

    public override ShopPackageFunction.ShopPackageInfo globalInfo()
    {
        return ShopPackageFunction.packagesInfo[itemID];
    }
}

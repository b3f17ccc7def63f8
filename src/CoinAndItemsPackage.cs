/*
 * A shop package asset that grants coins and consumable items. Its prices and sale figures come
 * from ShopPackageFunction.packagesInfo at itemID, so itemID must be a valid index there.
 * buyPackage adds each positive amount to the saved stores, refreshes every coin display when
 * coins were granted, and refreshes every item count display in the scene. The package is always
 * offered for purchase.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShopPackage", menuName = "StickmanArcher/ShopPackage", order = 1)]
public class CoinAndItemsPackage : ShopPackageInterface
{
    /// <summary>
    /// Index into ShopPackageFunction.packagesInfo, shared by every price getter and by globalInfo.
    /// </summary>
    public int itemID;
    public int coins;
    public int healthItems;
    public int superdamageItems;
    public int shieldItem;
    public int freezeItem;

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

    public override bool isAvailableToBuy()
    {
        return true;
    }

    public override void buyPackage()
    {
        // Zero or negative amounts are skipped, so one asset can grant any subset of the rewards.
        if (coins > 0)
        {
            GamePref.addCoin(coins);
            CoinController.UpdateUIAll();
        }

        if (healthItems > 0)
        {
            ItemPref.addHealthItem(healthItems);
        }

        if (superdamageItems > 0)
        {
            ItemPref.addSuperDamageItem(superdamageItems);
        }

        if (shieldItem > 0)
        {
            ItemPref.addShieldItem(shieldItem);
        }

        if (freezeItem > 0)
        {
            ItemPref.addFreezeItem(freezeItem);
        }

        // Refreshes every active item counter so the new totals show immediately.
        foreach (var itemNumber in Object.FindObjectsOfType<ItemNumberCountController>())
        {
            itemNumber.UpdateNumberCount();
        }
    }

    public override ShopPackageFunction.ShopPackageInfo globalInfo()
    {
        return ShopPackageFunction.packagesInfo[itemID];
    }
}

using System;

using UnityEngine;


/// <summary>
/// Records in PlayerPrefs that purchases were restored. It also provides helpers that reapply each
/// kind of restored item and refresh the UI that shows it.
/// </summary>
public static class RestorePurchasePref
{
    private static string RestorePurchaseKey = "RestorePurchase";

    public static bool isRestoredPurchase()
    {
        return PlayerPrefs.GetInt(RestorePurchaseKey, 0) == 1;
    }



    public static void setPurchaseRestored()
    {
        PlayerPrefs.SetInt(RestorePurchaseKey, 1);
        PlayerPrefs.Save();

        // Runs after saving, so each button reads the new flag and destroys itself.
        RestorePurchaseButtonController.UpdateUIAll();
    }

    //Restore Function
    public static void AddCoin(int number)
    {
        GamePref.addCoin(number);
        CoinController.UpdateUIAll(0, 0.6f);
    }

    public static void AddDiamond(int number)
    {
        GamePref.addDiamond(number);
        DiamondController.UpdateUIAll(0, 0.6f);
    }

    /// <summary>
    /// Reapplies the package through its own buyPackage, then refreshes every package view so the
    /// owned state shows.
    /// </summary>
    public static void ActiveItemPackage(ShopItemPackagesPref.ItemPackageInfo package)
    {
        package.script.buyPackage();

        foreach (ShopItemPackageController script in UnityEngine.Object.FindObjectsOfType<ShopItemPackageController>())
        {
            script.UpdateView();
        }
    }

    public static void ActiveCharacter(ShopArmorList.Armor Character)
    {
        Character.pref.buy();
        ShopArmorItemController.UpdateUIAll();

    }

    public static void RemoveAds()
    {
        RemoveAdsPref.RemoveAds();

        // Also destroys the remove-ads buttons, because they check the flag only in Awake.
        foreach (RemoveAdsButtonController button in UnityEngine.Object.FindObjectsOfType<RemoveAdsButtonController>())
            UnityEngine.Object.Destroy(button.gameObject);
    }
}

/*
 * Lazily builds one shared table of nine shop packages, each backed by saved preferences seeded
 * with a fixed default price string. The first read also asks GlobalCoinFunction for pricing data.
 * When that callback arrives, each package's old price, sale price and sale percentage are
 * overwritten by position, and onPriceChanged tells listeners to read them again.
 * ShopPackageInterface is the abstract asset type for a package, which hands back one of these
 * shared entries through globalInfo.
 */
using System;
using UnityEngine;
using DG.Tweening;

public static class ShopPackageFunction {
    private static ShopPackageInfo[] _packagesInfo;

    public static ShopPackageInfo[] packagesInfo {
        get {
            // The request is sent only on the first read. Later reads return the same array even
            // if the callback has not arrived yet.
            if(_packagesInfo == null) {
                _packagesInfo = new ShopPackageInfo[] {
                    new ShopPackageInfo("PackageItem0", "8.99 $"),
                    new ShopPackageInfo("PackageItem1", "28.99 $"),
                    new ShopPackageInfo("PackageItem2", "26.99 $"),
                    new ShopPackageInfo("PackageItem3", "29.99 $"),
                    new ShopPackageInfo("PackageItem4", "9.99 $"),
                    new ShopPackageInfo("PackageItem5", "0.99 $"),
                    new ShopPackageInfo("PackageItem6", "1.99 $"),
                    new ShopPackageInfo("PackageItem7", "1.99 $"),
                    new ShopPackageInfo("PackageItem8", "1.99 $"),
                };

                // The callback reads value by the same position as the package array, so value
                // needs at least nine entries, in package order.
                GlobalCoinFunction.requestShopPackageValue((Information[] value) => {
                    for(int x = 0; x < _packagesInfo.Length; x++) {
                        _packagesInfo[x].SetData(value[x].oldPrice, value[x].saled_price, value[x].sale_percentage);
                    }
                    
                    onPriceChanged();
                });
            }
            return _packagesInfo;
        }
    }

    /// <summary>
    /// Starts as an empty lambda so it can be invoked without a null check.
    /// </summary>
    public static Action onPriceChanged = () => { };

    /// <summary>
    /// Pairs a key function that returns the current local date, formatted day/month/year, with the
    /// preference name packageInfoToday.
    /// </summary>
    public static OrderPreference todayOrder = new OrderPreference(
        () => DateTime.Now.ToString("dd/MM/yyyy"),
        "packageInfoToday"
    );

    #region Seceonal
    public class ShopPackageInfo {
        public GameIntegerPreference sale;
        public GameStringPreference oldPrice, newPrice;
        private string key;
        /// <summary>
        /// Preference keys are the package key plus a suffix, e.g. PackageItem0sale and
        /// PackageItem0oldPrice. oldPrice is rewritten with the given price on every construction;
        /// newPrice and sale are not rewritten here.
        /// </summary>
        public ShopPackageInfo(string key, string price) {
            this.key = key;
            sale = new GameIntegerPreference(key + "sale", 0);
            oldPrice = new GameStringPreference(key + "oldPrice", price);
            newPrice = new GameStringPreference(key + "newPrice", price);
            oldPrice.setValue(price);
        }

        /// <summary>
        /// Writes all three values through their preferences. It is called for each package from
        /// the pricing callback.
        /// </summary>
        public void SetData(string OldPirce, string SaledPrice, int SalePercentage) {
            oldPrice.setValue(OldPirce);
            newPrice.setValue(SaledPrice);
            sale.setValue(SalePercentage);
        }
    }
    #endregion

    /// <summary>
    /// One entry of the pricing data passed to the callback above, matched to a package by its
    /// position.
    /// </summary>
    public class Information {
        public string oldPrice;
        public string saled_price;
        public int sale_percentage;
    }
}

/// <summary>
/// Abstract asset type for a purchasable package; hasSale defaults to true.
/// </summary>
public abstract class ShopPackageInterface : ScriptableObject {
    public abstract string oldPrice();
    public abstract string newPrice();
    public abstract int sale();
    public abstract bool isAvailableToBuy();
    public abstract void buyPackage();

    public abstract ShopPackageFunction.ShopPackageInfo globalInfo();

    public bool hasSale = true;
}

using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The game's way out to the outside services: ads through ShowAds, purchases through
/// PurchaseInappHandler and the store, the leaderboard, the share sheet, gift codes and the game
/// server's lists. A callback's true means done or paid; the caller decides what to grant.
/// </summary>
public static class GlobalFunction
{
    public const string VIPMemberProductID = "vipmember";
    public const string RemoveAdsProductID = "removeads";

    /// <summary>
    /// Kept by RequestBannerAdsVisibility and told of every banner show or hide.
    /// </summary>
    public static Action<bool> returnBannerVisibility;

    #region Purchases
    /// <summary>
    /// Reports whether the store holds the VIP subscription. The price stays the saved one, as the
    /// store gives none here.
    /// </summary>
    public static void InitVIPMember(Action<bool> isVip, Action<string> price)
    {
        isVip(Store.Restore().Contains(VIPMemberProductID));
    }

    public static void PurchaseVIPMember(Action onBought)
    {
        PurchaseInappHandler.mInstance.BuySubscription(onBought, VIPMemberProductID);
    }

    public static void PurchaseRemoveAd(Action<bool> success)
    {
        PurchaseInappHandler.mInstance.BuyConsumable(success, RemoveAdsProductID);
    }

    /// <summary>
    /// Each outfit is sold under its ID.
    /// </summary>
    public static void purchaseCharacter(ShopArmorList.Armor armor, Action<bool> success)
    {
        PurchaseInappHandler.mInstance.BuyConsumable(success, armor.ID);
    }

    /// <summary>
    /// Each item package is sold under its resource name.
    /// </summary>
    public static void purchaseItemsPackage(int packageIndex, Action<bool> success)
    {
        PurchaseInappHandler.mInstance.BuyConsumable(success, ShopItemPackagesPref.packages[packageIndex].resourceName);
    }

    /// <summary>
    /// Grants again every product the store lists as paid, then records the restore. The VIP
    /// subscription is not granted here: InitVIPMember reads it on every start.
    /// </summary>
    public static void RestorePurchase()
    {
        foreach (string productID in Store.Restore())
        {
            if (productID == RemoveAdsProductID)
                RestorePurchasePref.RemoveAds();
            foreach (ShopArmorList.Armor armor in ShopArmorList.armors.Where(a => a.ID == productID))
                RestorePurchasePref.ActiveCharacter(armor);
            foreach (ShopItemPackagesPref.ItemPackageInfo package in ShopItemPackagesPref.packages.Where(p => p.resourceName == productID))
                RestorePurchasePref.ActiveItemPackage(package);
        }
        RestorePurchasePref.setPurchaseRestored();
    }
    #endregion

    #region Ads
    public static void itemVideoRewardAds(Action onStart, Action<bool> onFinish)
    {
        ShowAds.Instance.ShowAd(onStart, onFinish);
    }

    /// <summary>
    /// A rewarded video can be shown while the ad helper is alive.
    /// </summary>
    public static bool checkreadyvideoads()
    {
        return ShowAds.Instance != null;
    }

    public static void showInterstitialAds()
    {
        ShowAds.Instance.ShowInterstitial();
    }

    /// <summary>
    /// Shows or hides the banner, then tells the listener the new state.
    /// </summary>
    public static void showAds(bool visible)
    {
        if (visible)
            ShowAds.Instance.showBanner();
        else
            ShowAds.Instance.hideBanner();
        if (returnBannerVisibility != null)
            returnBannerVisibility(visible);
    }

    public static void RequestBannerAdsVisibility(Action<bool> listener)
    {
        returnBannerVisibility = listener;
    }
    #endregion

    #region Store page, leaderboard and share
    public static void rateButton()
    {
        SDKManager.GetInstance().UJump2Market();
    }

    public static void moreGameButton()
    {
        SDKManager.GetInstance().UPopularize();
    }

    public static void Rank()
    {
        Leaderboard.Show(GPGSIds.leaderboard_highscore);
    }

    public static void NewHighScore(int score)
    {
        Leaderboard.ReportScore(GPGSIds.leaderboard_highscore, score);
    }

    /// <summary>
    /// Shares a screenshot of the score as the online result screen does; the persistent ad helper
    /// runs the capture.
    /// </summary>
    public static void onePlayerShareScore()
    {
        ShowAds.Instance.StartCoroutine(OnlineSurvivalGameOverController.TakeSSAndShare());
    }
    #endregion

    #region Game server
    /// <summary>
    /// A code the server holds pays its coins.
    /// </summary>
    public static void RequestGiftCode(string code, Action<bool> success)
    {
        int coins;
        if (GiftCodes.Redeem(code, out coins))
        {
            GamePref.addCoin(coins);
            CoinController.UpdateUIAll(0, 0.6f);
            success(true);
        }
        else
        {
            success(false);
        }
    }

    /// <summary>
    /// The popup order, from the game server's list "SSNqueue"; without an answer the stored queue
    /// stays.
    /// </summary>
    public static void requestStartScreenNotificationQueue(Action<int[]> onQueue)
    {
        FOnStatus.requestList("SSNqueue", json => onQueue(JsonUtility.FromJson<StartScreenNotificationController.QueueArray>(json).value));
    }

    /// <summary>
    /// The coins per top-list rank, from the game server's list "OTA" (a JsonArray); without an
    /// answer the saved ones stay.
    /// </summary>
    public static void requestOnlineTopAchievement(Action<OnlineTopAchievementPref.Achieve[]> onTable)
    {
        FOnStatus.requestList("OTA", json => onTable(JsonUtility.FromJson<JsonArray<OnlineTopAchievementPref.Achieve>>(json).items));
    }
    #endregion
}

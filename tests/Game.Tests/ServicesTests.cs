/*
 * Drives the game's ad rewards, store purchases, restores, gift codes, rating, sharing, the back
 * key and data clearing through their own controllers, then checks saved prefs and on-screen
 * state. Every test gets fresh state from the constructor: nothing paid, no codes held and an
 * empty leaderboard. Most tests then call Boot and build only the objects they touch, using Make,
 * Prefab or Popup. Host.Step advances one frame so that Start methods and deferred callbacks run.
 * An assertion placed before a step checks what happens at once; one placed after checks what
 * waits a frame.
 */
using System;
using System.IO;
using System.Threading;
using socketplugin;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Ads, purchases, gift codes, rating, sharing and the leaderboard, through GlobalFunction.</summary>
public class ServicesTests : GameTest
{
    /// <summary>The coins a new player starts with.</summary>
    const int Start = 500;

    /// <summary>
    /// xUnit builds a new instance for each Fact, so this reset runs before every test and no test
    /// sees another's paid products, codes or scores.
    /// </summary>
    public ServicesTests()
    {
        Store.Reset();
        GiftCodes.Reset();
        Leaderboard.Reset();
        ServerLink();
    }

    /// <summary>The coin shop, closed, as the start menu holds it.</summary>
    static ShopCoinController Shop(Transform parent)
    {
        // The false argument leaves the shop closed, as the start menu holds it; its enable-time
        // work runs only when a test activates it.
        var shop = Make<ShopCoinController>("ShopCoins", parent, false);
        // The shop expects a CollectedCoinController to hold. A bare one on its own object keeps
        // that reference non-null when the shop runs.
        shop.collectedCoinSimulate = new GameObject("Coin").AddComponent<CollectedCoinController>();
        return shop;
    }

    /// <summary>The start menu's Awake alone: the menu is gone before its Start.</summary>
    static void StartMenuAwake()
    {
        // Make runs Awake on creation. Destroying the object at once means Start never runs, so
        // only Awake's effects are observed, such as the store check in the VIP test.
        Object.DestroyImmediate(Make<StartSceneController>().gameObject);
    }

    /// <summary>
    /// Builds a Button named after the click type, with a btnClick whose m_type selects the reward.
    /// Tests press it by calling OnPointerClick(null) directly.
    /// </summary>
    static Button AdButton(ClickType type)
    {
        var button = Make<Button>(type.ToString());
        button.gameObject.AddComponent<btnClick>().m_type = type;
        return button;
    }

    [Fact]
    public void RewardedVideoButtonPaysTheFreeOffer()
    {
        Boot();
        Prefab<FreeVideoBenefitController>("Free Video Benefit");
        FreeVideoBenefitController.ShowNotification();
        var offer = Object.FindObjectOfType<FreeVideoBenefitController>();
        offer.popup.show();
        var button = AdButton(ClickType.NotificationBuyItem_1);
        // This step lets the button's Start run before the click.
        Host.Step();

        button.OnPointerClick(null);
        // A single click pays at once: the starting 500 coins plus 500 from the offer makes 1000,
        // and the offer's popup closes.
        Assert.Equal(Start + 500, GamePref.getCoin());
        Assert.False(Shown(offer.popup));
    }

    [Fact]
    public void StartScreenQueueOffersTheFreeVideoAndTheDoubleCoinPack()
    {
        Boot();
        Prefab<FreeVideoBenefitController>("Free Video Benefit");
        Prefab<DuplicateCoinNotificationController>("Duplicate Coin Notification");
        // The queue lists the notices to show in turn. Fifty calls cycle through it often enough
        // for both the free-video and the double-coin notice to appear.
        StartScreenNotificationController.SetNotificationQueue(new[] { 3, 5 });
        for (int i = 0; i < 50; i++)
            StartScreenNotificationController.ShowNotification();
        Assert.NotNull(Object.FindObjectOfType<FreeVideoBenefitController>());
        Assert.NotNull(Object.FindObjectOfType<DuplicateCoinNotificationController>());

        // Once every coin pack has had its first buy, the double-coin pack is no longer offered.
        foreach (var popup in Object.FindObjectsOfType<DuplicateCoinNotificationController>())
            Object.DestroyImmediate(popup.gameObject);
        // Every coin pack is marked as first-bought, which is the condition asserted below for the
        // double-coin pack to stop appearing.
        for (int i = 0; i < ShopCoinPref.coinsInformation.items.Length; i++)
            ShopCoinFirstBuyController.setIDHadBought(i);
        for (int i = 0; i < 50; i++)
            StartScreenNotificationController.ShowNotification();
        Assert.Null(Object.FindObjectOfType<DuplicateCoinNotificationController>());
    }

    /// <summary>
    /// A counted offer pays only when its click count reaches the required number. Each click shows
    /// progress as "n / total" in the item's price text.
    /// </summary>
    [Fact]
    public void CountedOfferPaysAtItsCountAndAnAdBuildWaitsForTheVideo()
    {
        Boot();
        var shop = Shop(null);
        var item = Filled<ShopDiamondItemController>("Diamonds 200", shop.transform);
        shop.gameObject.SetActive(true);
        Make<CallBackManager>().shopDiamondItemController = new[] { item };
        var button = AdButton(ClickType.Dio_200);
        Host.Step();

        button.OnPointerClick(null);
        Host.Step();
        // The first click only counts, so the price reads "1 / …" and no diamonds are paid yet.
        Assert.Equal(0, GamePref.getDiamond());
        Assert.StartsWith("1 / ", item.Price.text);
        button.OnPointerClick(null);
        Host.Step();
        // The second click reaches the count, pays 200 diamonds and resets the shown count to "0 /
        // …".
        Assert.Equal(200, GamePref.getDiamond());
        Assert.StartsWith("0 / ", item.Price.text);

        // An ad build pays when the network reports the watched video to the "SDKManager" object.
        var sdk = Object.FindObjectOfType<SDKManager>();
        Assert.Same(sdk, SDKManager.GetInstance());
        // With the SDK type set to AD, clicks no longer pay directly. The reward waits for the
        // network's callback.
        sdk.m_SDKType = SDKType.AD;
        button.OnPointerClick(null);
        button.OnPointerClick(null);
        Assert.Equal(200, GamePref.getDiamond());
        // Two more clicks leave the diamond total at 200 and the saved Dio_200 counter at 0 until
        // the video is reported.
        Assert.Equal(0, PlayerPrefs.GetInt(AdsManager.Dio_200));
        // onAdClick is non-public, so it is invoked by reflection on the object found by name, as
        // the network would call it.
        var onAdClick = typeof(SDKManager).GetMethod("onAdClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        onAdClick.Invoke(GameObject.Find("SDKManager").GetComponent<SDKManager>(), new object[] { "101" });
        Assert.Equal(1, PlayerPrefs.GetInt(AdsManager.Dio_200));
    }

    /// <summary>
    /// The banner's visibility moves the layout. The resizable panel's top offset and the wall's
    /// top offset both follow it.
    /// </summary>
    [Fact]
    public void BannerStateMovesTheLayout()
    {
        var canvas = Boot();
        BannerAdsVisibility.Init();
        var panel = Make<RectTransformResizeByAds>("Panel", canvas.transform);
        var wall = Make<GameplayWallController>("Wall", panel.transform);
        var shop = Shop(canvas.transform);
        Host.Step();

        // The coin shop hides the banner while it is open.
        shop.gameObject.SetActive(true);
        shop.gameObject.SetActive(false);
        // After the shop has opened and closed once, the banner shows: the panel is pushed down by
        // 100 and the wall sits at 30.
        Assert.True(BannerAdsVisibility.AdsVisible);
        Assert.Equal(-100f, panel.GetComponent<RectTransform>().offsetMax.y, 3);
        Assert.Equal(30f, wall.GetComponent<RectTransform>().offsetMax.y);
        shop.gameObject.SetActive(true);
        // With the shop open the banner is hidden, and both offsets return to 0.
        Assert.Equal(0f, panel.GetComponent<RectTransform>().offsetMax.y, 3);
        Assert.Equal(0f, wall.GetComponent<RectTransform>().offsetMax.y);

        // A banner that loads for a VIP member is hidden again at once.
        GamePref.UpdateVipMemberStatus(true);
        // HandleAdLoaded is called with null arguments, as the ad network's loaded event would be.
        // A VIP member's banner is hidden at once.
        ShowAds.Instance.HandleAdLoaded(null, null);
        Assert.False(BannerAdsVisibility.AdsVisible);
        Assert.Equal(0f, panel.GetComponent<RectTransform>().offsetMax.y, 3);
    }

    [Fact]
    public void RemoveAdsStaysUnboughtUntilTheStoreIsPaid()
    {
        Boot();
        Prefab<RemoveAdsPopupController>("Remove Ads Popup");
        var removeAds = Make<RemoveAdsButtonController>();
        removeAds.ButtonClicked();
        var popup = Object.FindObjectOfType<RemoveAdsPopupController>();
        Assert.True(Shown(popup.Popup));

        popup.BuyButton();
        Host.Step();
        // The store has not been paid, so the purchase grants nothing: ads stay on and the coins
        // stay at 500.
        Assert.False(RemoveAdsPref.IsAdRemoved());
        Assert.Equal(Start, GamePref.getCoin());

        Store.SetPaid(GlobalFunction.RemoveAdsProductID);
        popup.BuyButton();
        Host.Step();
        Assert.True(RemoveAdsPref.IsAdRemoved());
        // The paid purchase removes ads and adds 3500 coins, from 500 to 4000. It also hides the
        // banner.
        Assert.Equal(Start + 3500, GamePref.getCoin());
        Assert.False(BannerAdsVisibility.AdsVisible);
        // Unity's overloaded == reports a destroyed object as null, which shows the remove-ads
        // button destroyed itself.
        Assert.True(removeAds == null);
    }

    [Fact]
    public void VipMembershipTakesEffectOnlyWhenPaid()
    {
        Boot();
        Music();
        // Each start menu asks the store: a saved membership the store does not hold lapses.
        GamePref.UpdateVipMemberStatus(true);
        StartMenuAwake();
        // A saved VIP flag that the store does not hold is cleared during the start menu's Awake.
        Assert.False(GamePref.isVipMember.getValue());

        Prefab<VIPMemberPopupController>("VIP Member Popup");
        Prefab<OpenChestPopupController>("Open Chest Popup");
        OnlineModePref.isOnlineMode.setValue(true);
        var vipButton = Make<VIPMemberButtonController>();
        vipButton.ButtonClicked();
        var popup = Object.FindObjectOfType<VIPMemberPopupController>();
        Host.Step();
        // The step lets the popup's Start fill in its price line.
        Assert.Equal("Become VIP for 4.99$", popup.PriceDescriptionText.text);

        popup.OKButton();
        Host.Step();
        Assert.False(GamePref.isVipMember.getValue());
        // An unpaid confirm leaves the member flag off and the VIP button still showing.
        Assert.True(vipButton.gameObject.activeSelf);

        Store.SetPaid(GlobalFunction.VIPMemberProductID);
        popup.OKButton();
        Host.Step();
        Assert.True(GamePref.isVipMember.getValue());
        Assert.True(RemoveAdsPref.IsAdRemoved());
        Assert.False(vipButton.gameObject.activeSelf);
        // A paid membership also removes ads, hides the VIP button and opens a chest popup. The
        // next start menu's check then keeps the flag, because the store now holds it.
        Assert.NotNull(Object.FindObjectOfType<OpenChestPopupController>());
        StartMenuAwake();
        Assert.True(GamePref.isVipMember.getValue());
    }

    [Fact]
    public void CharacterPurchaseStaysUnboughtUntilTheStoreIsPaid()
    {
        Boot();
        var armor = ShopArmorList.armors[3];
        var offer = new GameObject("Buy Armor Notification");
        offer.SetActive(false);
        // The offer object starts inactive so the popup's fields are set before it enables.
        var popup = Popup<BuyArmorNotificationController>(offer);
        popup.Armor = armor;

        popup.BuyPurchase();
        Host.Step();
        Assert.False(armor.isHasBought());

        Store.SetPaid(armor.ID);
        popup.BuyPurchase();
        Host.Step();
        Assert.True(armor.isHasBought());
        // Buying outfit 3 also selects it for the next match.
        Assert.Equal(3, ShopArmorList.GetNextUseArmor());
    }

    /// <summary>
    /// Restore asks the store which products are paid and grants only those. Outfit 5 is granted;
    /// outfit 4, not listed, is not.
    /// </summary>
    [Fact]
    public void RestoreGrantsWhatTheStoreListsAsPaid()
    {
        Boot();
        var restore = Make<RestorePurchaseButtonController>();
        var removeAds = Make<RemoveAdsButtonController>();
        Store.SetPaid(GlobalFunction.RemoveAdsProductID);
        Store.SetPaid(ShopArmorList.armors[5].ID);

        restore.ButtonClicked();
        Host.Step();
        Assert.True(RemoveAdsPref.IsAdRemoved());
        Assert.True(ShopArmorList.armors[5].isHasBought());
        Assert.False(ShopArmorList.armors[4].isHasBought());
        Assert.True(RestorePurchasePref.isRestoredPurchase());
        // Once restored, the restore button and the remove-ads button both destroy themselves,
        // since there is nothing left to buy.
        Assert.True(restore == null);
        Assert.True(removeAds == null);
    }

    [Fact]
    public void GiftCodeIsRedeemedOnlyWhenTheServerHoldsIt()
    {
        var canvas = Boot();
        Prefab<GiftCodePopupController>("Gift Code");
        Make<GiftCodeButtonController>().ButtonClicked();
        var popup = Object.FindObjectOfType<GiftCodePopupController>();
        popup.popup.show();

        // An empty code and an unknown one are both rejected the same way: the input is cleared
        // and the popup stays open.
        foreach (var code in new[] { "", "NOTACODE" })
        {
            popup.Text.text = code;
            popup.RedeemButton();
            Assert.Equal("", popup.Text.text);
            Assert.True(Shown(popup.popup));
        }
        Assert.Equal(Start, GamePref.getCoin());

        // Only once the code is added on the server side does redeeming pay its 1000 coins and
        // close the popup.
        GiftCodes.Add("SPRING", 1000);
        popup.Text.text = "SPRING";
        popup.RedeemButton();
        Assert.Equal(Start + 1000, GamePref.getCoin());
        Assert.False(Shown(popup.popup));
    }

    [Fact]
    public void TopRankRewardsComeFromTheGameServer()
    {
        // A GameServer on a local port serves the "OTA" list. GAME_SERVER points the game at that
        // port, and ServerLink reconnects to it.
        using (var server = new GameServer())
        {
            server.SetList("OTA", new { items = new[] { new { coin = 9000 }, new { coin = 7000 } } });
            Environment.SetEnvironmentVariable("GAME_SERVER", "localhost:" + server.port);
            try
            {
                ServerLink();
                OnlineTopAchievementPref.UpdateOnlineTopAchievement();
                // The update is answered asynchronously. This loop waits for the first saved
                // entry, "OTA1", for at most 500 frames with a 2 ms sleep between them.
                for (int i = 0; i < 500 && !PlayerPrefs.HasKey("OTA1"); i++)
                {
                    Host.Step();
                    Thread.Sleep(2);
                }
                var guide = Filled<OnlineAchievementGuideController>("Top Rank Guide");
                Host.Step();
                // The guide shows the first list entry's 9000 coins in its top-1 line.
                Assert.Equal("Top 1: 9000          + 1", guide.Top1.text);
            }
            finally
            {
                // Logging out and clearing GAME_SERVER keep later tests from reaching this server,
                // which the using block disposes.
                OnlineCommunicateLoginController.i.LogOut();
                Environment.SetEnvironmentVariable("GAME_SERVER", null);
            }
        }
    }

    [Fact]
    public void RateButtonPaysItsCoinsOnce()
    {
        Boot();
        var go = new GameObject("Rate Me");
        go.SetActive(false);
        var rateMe = Popup<RateMeController>(go);
        go.SetActive(true);
        Host.Step();
        // The step lets Start fill in the description with the 500-coin reward.
        Assert.Equal("Rate the game and get 500 coins", rateMe.Description.text);

        // Rating pays 500 coins, records that the game was rated and closes the popup.
        rateMe.rate();
        Assert.Equal(Start + 500, GamePref.getCoin());
        Assert.True(RateMeController.isRated());
        Assert.False(Shown(rateMe.popup));
    }

    [Fact]
    public void ShareSendsAScreenshotToTheShareSheet()
    {
        Boot();
        var output = new StringWriter();
        var console = Console.Out;
        // Console output is captured to see the share sheet's message. The finally block restores
        // the console even if an assertion throws.
        Console.SetOut(output);
        try
        {
            var gameOver = Make<GameOverMenuController>();
            gameOver.ShareButton();
            // Nothing is shared during the call itself; the screenshot and share happen on the
            // next frame.
            Assert.DoesNotContain("Share sheet", output.ToString());
            Host.Step();
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("Share sheet", output.ToString());
        // The screenshot is left as sharedimg.png in the temporary cache path.
        Assert.True(File.Exists(Path.Combine(Application.temporaryCachePath, "sharedimg.png")));
    }

    [Fact]
    public void BackKeyQuitsAChannelBuild()
    {
        var sdk = Make<SDKManager>();
        // UpdateToQuit is set through the test helper, so Escape is allowed to quit. With the
        // default SDK type, the key still does nothing.
        Set(sdk, "UpdateToQuit", true);
        Input.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.False(Application.quitRequested);

        sdk.m_SDKType = SDKType.CHANNEL;
        Input.PressKey(KeyCode.Escape);
        Host.Step();
        // Only a CHANNEL build turns Escape into a quit request.
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void ClearDataWipesPrefsAndReloadsTheScene()
    {
        Host.SetBuildScenes("Boot", "StartMenu");
        Host.StartScene("StartMenu");
        // Adding 900 coins gives the wipe something to undo. Afterwards the coins return to the
        // starting 500, the StartMenu scene is reloaded and the component is gone.
        GamePref.addCoin(900);
        var clear = Make<ClearPlayerPref>();
        clear.clearPlayerPref();
        Host.Step();
        Assert.Equal(Start, GamePref.getCoin());
        Assert.Equal("StartMenu", SceneManager.GetActiveScene().name);
        Assert.True(clear == null);
        Assert.True(Application.quitRequested);
    }
}

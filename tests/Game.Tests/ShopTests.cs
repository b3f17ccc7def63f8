/*
 * Tests the start menu's shop end to end: opening on a page, weapons, outfits, character views,
 * coin packs, packages and sales, chests, and buying keys. MenuTest.StartMenu loads the StartMenu
 * scene and boots it. It also clears, by reflection, the shop's lazily read static tables and each
 * package's loaded script, so every test reads them as a fresh start would. ShopTests runs a
 * GameServer on a local port for each test, points GAME_SERVER at it in the constructor and shuts
 * it down in Dispose; a test sets a list only when it needs server prices. Each test registers the
 * "ShopCoins" prefab and its cards with Host.NewPrefab, At and RegisterAsset, then opens the shop
 * through CoinController and checks prefs, buttons and texts.
 */
using System;
using System.Linq;
using System.Reflection;
using socketplugin;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The start menu's parts that the shop and the rewards share.</summary>
public abstract class MenuTest : GameTest
{
    /// <summary>The coins a new player starts with.</summary>
    protected const int Start = 500;

    /// <summary>
    /// Transform.Find returns null for a missing path, so a wrong path throws here rather than
    /// returning false.
    /// </summary>
    protected static bool Active(Component owner, string path) { return owner.transform.Find(path).gameObject.activeSelf; }

    /// <summary>
    /// The start menu as its scene holds it: the boot objects, the link to the game server (the
    /// shop's close shows the start screen's notices, which ask it for their order) and the coin
    /// display.
    /// </summary>
    protected static CoinController StartMenu()
    {
        // The build list is registered so scene loads by name succeed, as when the shop starts a
        // trial match or reloads the menu.
        Host.SetBuildScenes("StartMenu", "SelectCharacter", "Spin", "PlayingScene");
        Host.StartScene("StartMenu");
        var canvas = Boot();
        // Without this link, closing the shop would show start-screen notices with no server to
        // ask for their order.
        ServerLink();
        // Each package keeps the asset it loaded, which a fresh start has not loaded yet.
        foreach (var package in ShopItemPackagesPref.packages)
            Set(package, "_script", null);
        // Nor has it read the shop's tables, whose first read asks the game server for its prices.
        typeof(ShopArmorList).GetField("_armors", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // Setting these static fields to null makes the next read of each table reload it, which
        // includes asking the game server for prices.
        typeof(ShopChestList).GetField("_chests", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(ShopPackageFunction).GetField("_packagesInfo", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // The Number text is created under Coins before the CoinController there is returned, so
        // the display has somewhere to write the coin count.
        At<Text>(canvas.transform, "Coins/Number");
        return At<CoinController>(canvas.transform, "Coins");
    }

    /// <summary>The keys (play lives) display: its number and its countdown to the next key.</summary>
    protected static PlayLifeViewController KeyView()
    {
        // The object stays inactive while the component is added, so its Awake and OnEnable wait
        // until every field below is wired.
        var go = new GameObject("Keys");
        go.SetActive(false);
        var view = go.AddComponent<PlayLifeViewController>();
        view.Texts = new[] { At<Text>(go.transform, "Number") };
        view.countdown = At<PlayLifeViewCountdownController>(go.transform, "Countdown");
        view.countdown.timeCount = At<Text>(go.transform, "Countdown/Time");
        // The countdown refers back to its view, and the view holds the countdown; both links are
        // set before activation.
        view.countdown.Controller = view;
        go.SetActive(true);
        return view;
    }
}

/// <summary>
/// The shop: its pages, weapons, outfits, character views, packs, packages, chests and keys, with the
/// game server up on this machine (GAME_SERVER), holding no list unless a test sets one.
/// </summary>
public class ShopTests : MenuTest, IDisposable
{
    /// <summary>
    /// One server per test instance, so lists set by one test never reach another.
    /// </summary>
    readonly GameServer server = new GameServer();

    public ShopTests()
    {
        Environment.SetEnvironmentVariable("GAME_SERVER", "localhost:" + server.port);
        ServerLink();
        Store.Reset();
        // These static settings carry across tests. Reset here, no weapon is on trial, the game is
        // single player and no free trial has been used this run.
        ShopArmorList.setWeaponTrial(-1);
        SelectCharacterController.SinglePlayer = true;
        CharacterFreeTrialController.TrialCount = 0;
    }

    /// <summary>
    /// The new modifier hides the base Dispose. The network is closed before the server stops, and
    /// the base cleanup runs last.
    /// </summary>
    public new void Dispose()
    {
        ShareNetWork.Close();
        server.Dispose();
        Environment.SetEnvironmentVariable("GAME_SERVER", null);
        base.Dispose();
    }

    /// <summary>
    /// The "ShopCoins" prefab: a page (a scroll list) and a tab each for weapons, coins, chests and
    /// outfits.
    /// </summary>
    static ShopCoinController ShopPrefab()
    {
        var shop = Host.NewPrefab("ShopCoins").AddComponent<ShopCoinController>();
        Fill(shop);
        shop.collectedCoinSimulate = At<CollectedCoinController>(shop.transform, "Coin");
        // The array order fixes the page indexes used by Page, Pages and switchTab: 0 weapons, 1
        // coins, 2 chests and packages, 3 outfits.
        var pages = new[] { "Weapons", "ShopCoinPanel", "Chests", "Armors" };
        shop.Panels = pages.Select(page => At<Transform>(shop.transform, "Panels/" + page)).ToArray();
        shop.Tabs = pages.Select(page => At<Button>(shop.transform, "Tabs/" + page)).ToArray();
        foreach (var page in shop.Panels)
            At<ScrollRect>(page, "ScrollPanel").content = At<RectTransform>(page, "ScrollPanel/Content");
        // Registering the prefab under "ShopCoins" lets CoinController's show methods load and
        // instantiate it.
        Host.RegisterAsset("ShopCoins", shop);
        return shop;
    }

    /// <summary>
    /// Pages are looked up on the given shop, so passing the instance rather than the prefab reads
    /// the live cards.
    /// </summary>
    static Transform Page(ShopCoinController shop, int page) { return shop.Panels[page].Find("ScrollPanel/Content"); }

    static bool[] Pages(ShopCoinController shop) { return shop.Panels.Select(page => page.gameObject.activeSelf).ToArray(); }

    [Fact]
    public void TheShopOpensOnTheAskedPageSwitchesTabsAndIgnoresACloseOnTheOpeningTap()
    {
        var coins = StartMenu();
        ShopPrefab();
        coins.showWeapons();
        var shop = Object.FindObjectOfType<ShopCoinController>();
        Assert.Equal(new[] { true, false, false, false }, Pages(shop));
        Assert.False(shop.Tabs[0].interactable);

        shop.switchTab(2);
        Assert.Equal(new[] { false, false, true, false }, Pages(shop));
        Assert.True(shop.Tabs[0].interactable);
        Assert.False(shop.Tabs[2].interactable);

        // A close right after opening is ignored, so the tap that opened the shop cannot shut it.
        // After half a second the same call closes it.
        shop.close();
        Assert.True(shop.gameObject.activeSelf);
        Host.StepSeconds(0.5f);
        shop.close();
        Assert.False(shop.gameObject.activeSelf);

        coins.showArmor();
        Assert.True(shop.gameObject.activeSelf);
        Assert.Equal(new[] { false, false, false, true }, Pages(shop));
        coins.showShopCoin();
        Assert.Equal(new[] { false, true, false, false }, Pages(shop));
        // Reopening on other pages reuses the one shop object instead of making a second.
        Assert.Single(Object.FindObjectsOfType<ShopCoinController>());
    }

    /// <summary>A weapon's card in the shop's weapon page, as the prefab holds it.</summary>
    static void WeaponCard(Transform page, int weapon)
    {
        // Each path below is a child the weapon card reads. Creating them all keeps the card's
        // lookups from finding nothing.
        var card = At<RectTransform>(page, "Weapon " + weapon);
        foreach (var path in new[] { "Name", "Locked/Buy/Cost", "Info/Delay/Value", "Info/Power/Value", "Info/Damage/Name", "Info/Power/Name" })
            At<Text>(card, path);
        At<Image>(card, "Info/Damage/Value/Image");
        foreach (var path in new[] { "Enabled/ActiveMark", "Enabled/ActiveButton", "Enabled/Using Button" })
            At<Transform>(card, path);
        card.gameObject.AddComponent<WeaponItemController>().WeaponID = weapon;
    }

    [Fact]
    public void AWeaponIsBoughtWithEnoughCoinsEquippedAndTriedForOneMatch()
    {
        var coins = StartMenu();
        var prefab = ShopPrefab();
        foreach (var weapon in new[] { 0, 1, 3 })
            WeaponCard(Page(prefab, 0), weapon);
        coins.showWeapons();
        Host.Step();
        // Sorting by WeaponID makes cards[2] weapon 3, whose shown cost is 6000.
        var cards = Object.FindObjectsOfType<WeaponItemController>().OrderBy(card => card.WeaponID).ToArray();
        var tenis = cards[2];
        Assert.Equal("6000", tenis.transform.Find("Locked/Buy/Cost").GetComponent<Text>().text);

        tenis.buyButtonClicked();
        Host.Step();
        // At 500 coins the buy is refused: the card stays locked and the coin display gets a
        // TweenAction.
        Assert.Equal(Start, GamePref.getCoin());
        Assert.True(Active(tenis, "Locked"));
        Assert.NotNull(coins.GetComponent<TweenAction>());

        GamePref.addCoin(6000);
        tenis.buyButtonClicked();
        // With 6500 coins the buy takes 6000, leaving 500. It also equips weapon 3, and the other
        // owned card offers its own equip button.
        Assert.Equal(Start, GamePref.getCoin());
        Assert.Equal(3, WeaponPref.GetNextUseWeapon());
        Assert.True(Active(tenis, "Enabled/Using Button"));
        Assert.True(Active(cards[0], "Enabled/ActiveButton"));
        cards[0].activeButtonClicked();
        Assert.Equal(0, WeaponPref.GetNextUseWeapon());
        Assert.True(Active(tenis, "Enabled/ActiveButton"));

        // The axe, not owned, is tried for one match after the video; the next load ends the trial.
        cards[1].trialButtonClicked();
        Host.Step();
        Assert.Equal("PlayingScene", SceneManager.GetActiveScene().name);
        Assert.Equal(1, WeaponPref.GetNextUseWeapon());
        Assert.False(WeaponPref.weapons[1].isTakeOwn());
        SceneManager.startMenu();
        Host.Step();
        Assert.Equal(0, WeaponPref.GetNextUseWeapon());
    }

    /// <summary>The start menu with the shop open on its outfit page: a card per outfit, in the list's order.</summary>
    static ShopArmorItemController[] ArmorShop()
    {
        var coins = StartMenu();
        var prefab = ShopPrefab();
        foreach (var armor in ShopArmorList.armors)
        {
            // One card per outfit, named by its ID on the outfit page. The countdown child is
            // given to each card.
            var card = At<RectTransform>(Page(prefab, 3), armor.ID).gameObject.AddComponent<ShopArmorItemController>();
            Fill(card);
            card.countdownPrefab = At<CountdownController>(card.transform, "Countdown");
        }
        coins.showArmor();
        Host.Step();
        // Cards are sorted by sibling index, which follows the armor list's order, so cards[k] is
        // outfit k.
        return Object.FindObjectsOfType<ShopArmorItemController>().OrderBy(card => card.transform.GetSiblingIndex()).ToArray();
    }

    static void BoughtDaysAgo(ShopArmorList.Armor armor, int days)
    {
        // The purchase time is saved as milliseconds under the outfit's ID plus "pref". For
        // example, 364 days ago is stored as the ticks of that moment divided by
        // TimeSpan.TicksPerMillisecond.
        PlayerPrefs.SetString(armor.ID + "pref", (DateTime.Now.AddDays(-days).Ticks / TimeSpan.TicksPerMillisecond).ToString());
    }

    [Fact]
    public void AnOutfitIsBoughtWithCoinsDiamondsVideosOrAtTheStoreOwnedForAYearEquippedAndTried()
    {
        // The server prices outfit 3 in diamonds only (no coins) and outfit 4 at the store (no videos).
        var prices = ShopArmorList.getArmorsInformation().Skip(1).Select(armor => new GlobalCoinFunction.ArmorInformation { Coin = armor.price, DiamondPrice = armor.DiamondPrice, VideoView = armor.video, IAP = armor.IAP }).ToArray();
        prices[2].Coin = 0;
        prices[3].VideoView = 0;
        prices[3].IAP = "4.99 $";
        server.SetList("ArmorPrice", new JsonArray<GlobalCoinFunction.ArmorInformation> { items = prices });
        var cards = ArmorShop();
        var armors = ShopArmorList.armors;
        // The prices arrive asynchronously. StepUntil keeps stepping until outfit 4's video count
        // reads 0.
        StepUntil(() => armors[4].video == 0);
        // The server's prices are saved for the next start.
        Assert.Equal(0, ShopArmorList.getArmorsInformation()[4].video);
        Assert.True(cards[0].usingButton.gameObject.activeSelf);
        // At 500 coins the 7500 outfit is refused. After 7500 more coins it is bought, back down
        // to 500, and equipped, and outfit 0's card shows equip.
        cards[1].buy();
        Assert.False(armors[1].isHasBought());
        Assert.Equal(Start, GamePref.getCoin());

        GamePref.addCoin(7500);
        cards[1].buy();
        Assert.Equal(Start, GamePref.getCoin());
        Assert.True(cards[1].usingButton.gameObject.activeSelf);
        Assert.True(cards[0].equipButton.gameObject.activeSelf);
        // The cards, refreshed, show the server's prices.
        Assert.True(cards[3].buyDiamondButton.gameObject.activeSelf);
        Assert.False(cards[3].buyButton.gameObject.activeSelf);
        Assert.True(cards[4].buyPurchaseButton.gameObject.activeSelf);
        Assert.False(cards[4].buyAdsButton.gameObject.activeSelf);

        // The first diamond buy fails with no diamonds. With 500 diamonds the buy spends all 500
        // and equips outfit 3.
        cards[3].BuyDiamond();
        Assert.False(armors[3].isHasBought());
        GamePref.addDiamond(500);
        cards[3].BuyDiamond();
        Assert.Equal(0, GamePref.getDiamond());
        Assert.Equal(3, ShopArmorList.getCurrentArmor().index);

        // Outfit 2 needs two videos: one shows "1/2" without owning it, and the second buys and
        // equips it.
        cards[2].BuyVideoAds();
        Assert.Equal("(<color=#FFDD18>1</color>/2)", cards[2].videoAdsCount.text);
        Assert.False(armors[2].isHasBought());
        cards[2].BuyVideoAds();
        Assert.True(cards[2].usingButton.gameObject.activeSelf);

        // The store answers unpaid until paid.
        cards[4].BuyPurchase();
        Host.Step();
        Assert.False(armors[4].isHasBought());
        Store.SetPaid(armors[4].ID);
        cards[4].BuyPurchase();
        Host.Step();
        Assert.True(cards[4].usingButton.gameObject.activeSelf);

        // An outfit is owned for 365 days from its purchase.
        BoughtDaysAgo(armors[1], 364);
        Assert.True(armors[1].isHasBought());
        BoughtDaysAgo(armors[1], 366);
        ShopArmorItemController.UpdateUIAll();
        Assert.True(cards[1].buyButton.gameObject.activeSelf);
        Assert.False(armors[1].isHasBought());

        // Equipping another outfit reloads the menu when the shop closes.
        cards[0].equip();
        Assert.Equal(0, ShopArmorList.GetNextUseArmor());
        Host.StepSeconds(0.5f);
        var shop = Object.FindObjectOfType<ShopCoinController>();
        shop.close();
        Host.Step();
        Assert.True(shop == null);

        // An outfit not owned is tried for one match after the video.
        ArmorShop()[5].trailButtonClicked();
        Host.Step();
        Assert.Equal("PlayingScene", SceneManager.GetActiveScene().name);
        Assert.Equal(5, ShopArmorList.GetNextUseArmor());
        Assert.False(armors[5].isHasBought());
    }

    /// <summary>Each outfit's animated picture, as its Resources prefab holds it.</summary>
    static void OutfitPictures()
    {
        // One animated-picture prefab is registered per outfit, under the outfit's animationImage
        // name, for the character view and offers to load.
        foreach (var armor in ShopArmorList.armors)
        {
            var picture = Host.NewPrefab(armor.animationImage).AddComponent<ShopCharacterAnimationImageController>();
            picture.MainGrapic = picture.transform;
            Host.RegisterAsset(armor.animationImage, picture);
        }
    }

    [Fact]
    public void TheCharacterViewOffersAnOutfitNotOwnedAndEquipsAnOwnedOneForTheChoosingPlayer()
    {
        OutfitPictures();
        var view = Filled<CharacterViewController>("View");

        // Outfit 2 is not owned, so the view offers coins, videos and a trial but no store buy or
        // play. Among its first five pictures, only the third is shown.
        view.SetView(2);
        Assert.Equal("X-CAP", view.title.text);
        Assert.Equal("9000", view.price.text);
        Assert.Equal("112", view.healthPercentage.text);
        Assert.Equal("(<color=#FFDD18>0</color>/2)", view.videoAdsCount.text);
        Assert.Equal(new[] { false, false, true, false, false }, Enumerable.Range(0, 5).Select(i => view.AnimationImage.GetChild(i).gameObject.activeSelf));
        Assert.True(view.buyButton.gameObject.activeSelf && view.buyAdsButton.gameObject.activeSelf && view.trialButton.gameObject.activeSelf);
        Assert.False(view.buyPurchaseButton.gameObject.activeSelf || view.playButton.gameObject.activeSelf);

        // Showing the same outfit again changes nothing; another one, then it, shows it owned.
        ShopArmorList.armors[2].pref.buy();
        view.SetView(2);
        Assert.False(view.playButton.gameObject.activeSelf);
        view.SetView(0);
        view.SetView(2);
        Assert.True(view.playButton.gameObject.activeSelf);
        Assert.False(view.buyButton.gameObject.activeSelf || view.trialButton.gameObject.activeSelf);
        Assert.Equal(2, ShopArmorList.getCurrentArmor().index);

        // With two players, the right player's pick is equipped for them alone, and no trial is offered.
        SelectCharacterController.SinglePlayer = false;
        SelectCharacterController.TwoPlayerSelectState = 1;
        view.SetView(3);
        Assert.False(view.trialButton.gameObject.activeSelf);
        view.SetView(0);
        Assert.Equal(0, ShopArmorList.TwoPlayerArmorRight.getValue());
        view.SetView(2);
        Assert.Equal(2, ShopArmorList.TwoPlayerArmorRight.getValue());
        Assert.Equal(0, ShopArmorList.TwoPlayerArmorLeft.getValue());
        Assert.Equal(2, ShopArmorList.getCurrentArmor().index);
    }

    [Fact]
    public void AfterFiveVisitsTheDearestAffordableOutfitIsOfferedAndOneFreeTrialPerRun()
    {
        StartMenu();
        OutfitPictures();
        Prefab<BuyArmorNotificationController>("Buy Armor Notification");
        Prefab<CharacterFreeTrialController>("Character Free Trial");
        // 9500 added to the starting 500 makes 10000, exactly the price shown for the offered
        // outfit.
        GamePref.addCoin(9500);
        // Visits 1 to 4 show no offer; the fifth call shows it.
        for (int visit = 1; visit < 5; visit++)
            BuyArmorNotificationController.ShowEnoughCoinNotification();
        Assert.Null(Object.FindObjectOfType<BuyArmorNotificationController>());
        BuyArmorNotificationController.ShowEnoughCoinNotification();
        var offer = Object.FindObjectOfType<BuyArmorNotificationController>();
        Host.Step();
        Assert.Equal("YOU CAN BUY WITCH NOW", offer.TitleDescription.text);
        Assert.Equal("10000", offer.CoinText.text);
        Assert.True(offer.CoinButton.gameObject.activeSelf && offer.VideoAdsButton.gameObject.activeSelf);
        Assert.False(offer.IAPButton.gameObject.activeSelf);
        offer.BuyCoin();
        // Buying with coins spends all 10000 and equips outfit 3.
        Assert.Equal(0, GamePref.getCoin());
        Assert.Equal(3, ShopArmorList.getCurrentArmor().index);
        Assert.False(Shown(offer.popup));

        // With no coins left, the coins are refused; the videos count towards the outfit.
        BuyArmorNotificationController.ShowNotification();
        offer = Object.FindObjectsOfType<BuyArmorNotificationController>().Single(popup => popup != offer);
        Host.Step();
        offer.BuyCoin();
        Assert.False(offer.Armor.isHasBought());
        offer.BuyVideoAds();
        // With no coins left, the coin buy is refused. One video buys the outfit only if that
        // outfit needs a single video.
        Assert.Equal(offer.Armor.video == 1, offer.Armor.isHasBought());

        // The free trial is offered once per run. After it is used, the notice is no longer
        // available.
        Assert.True(CharacterFreeTrialController.isNotificationAvailable());
        var trial = CharacterFreeTrialController.ShowNotification();
        Host.Step();
        Assert.Equal("Try " + trial.Armor.name + " for free", trial.Title.text);
        trial.ButtonClicked();
        Host.Step();
        Assert.Equal("PlayingScene", SceneManager.GetActiveScene().name);
        Assert.Equal(trial.Armor.index, ShopArmorList.GetNextUseArmor());
        Assert.False(trial.Armor.isHasBought());
        Assert.False(CharacterFreeTrialController.isNotificationAvailable());
    }

    /// <summary>The coin page's packs, each with its preview, the page's price updater and the first-buy marks.</summary>
    static void CoinPacks(ShopCoinController prefab)
    {
        var page = Page(prefab, 1);
        // One preview per coin pack in ShopCoinPref's list, with the texts and marks the price
        // updater and first-buy controller look for.
        for (int pack = 0; pack < ShopCoinPref.coinsInformation.items.Length; pack++)
        {
            var preview = At<Transform>(page, "Pack " + pack + "/Preview");
            foreach (var path in new[] { "NumberOfCoin", "Bonus Coin", "Buy/Text" })
                At<Text>(preview, path);
            foreach (var path in new[] { "Buyfirsttime", "Best Price", "Most Popular" })
                At<Transform>(preview, path);
        }
        // The price updater is told the page to fill. The first-buy controller sits on the shop
        // root.
        page.gameObject.AddComponent<ShopCoinPriceUpdate>().items = page;
        prefab.gameObject.AddComponent<ShopCoinFirstBuyController>();
    }

    static ShopItemPackageController PackageCard(Transform page, int package)
    {
        // Each package card gets its ID and the child texts and image that it fills in. The card
        // is returned so a test can keep it.
        var card = At<ShopItemPackageController>(page, "Package " + package);
        card.packageID = package;
        At<Text>(card.transform, "Title");
        At<Image>(card.transform, "Content/Image");
        At<Text>(card.transform, "Content/Sale");
        At<Text>(At<ButtonLurchController>(card.transform, "Buy").transform, "Text");
        return card;
    }

    [Fact]
    public void CoinPacksPayDoubleOnTheFirstBuyPackagesGiveTheirContentsAndTheSaleIsPaidAtTheStore()
    {
        // The server puts the first weapon package on sale at half price (each group ends in ';').
        server.SetList("PackageSale", "8.99 $:50:4.49 $;" + string.Concat(Enumerable.Repeat("1.99 $:0:1.99 $;", 8)));
        var coins = StartMenu();
        var prefab = ShopPrefab();
        CoinPacks(prefab);
        PackageCard(Page(prefab, 2), 0);
        PackageCard(Page(prefab, 2), 5);
        coins.showShopCoin();
        Host.Step();
        var shop = Object.FindObjectOfType<ShopCoinController>();
        var packs = Page(shop, 1);
        var callBacks = Make<CallBackManager>();
        // The callback manager is given the first three packs and package 5's card to update after
        // purchases.
        callBacks.coinsTransform = new[] { packs.GetChild(0), packs.GetChild(1), packs.GetChild(2) };
        callBacks.shopItemPackageController = shop.GetComponentsInChildren<ShopItemPackageController>(true).Where(card => card.packageID == 5).ToArray();
        var ads = Object.FindObjectOfType<AdsManager>();
        Assert.Equal("3500 金币", packs.Find("Pack 0/Preview/NumberOfCoin").GetComponent<Text>().text);
        Assert.True(Active(packs, "Pack 0/Preview/Best Price") && Active(packs, "Pack 0/Preview/Most Popular"));
        Assert.False(Active(packs, "Pack 1/Preview/Best Price") || Active(packs, "Pack 1/Preview/Most Popular"));

        // Each pack bought also completes the coin achievement: 100 coins more.
        ads.ClickType(AdsManager.Coins_3500);
        Assert.Equal(Start + 7100, GamePref.getCoin());
        ads.ClickType(AdsManager.Coins_3500);
        Assert.Equal(Start + 10700, GamePref.getCoin());
        Assert.Equal(1, DuplicateCoinNotificationPref.getDuplicatePackage());
        // The 11000 pack is a counted offer: one click shows "1 / 3" and pays nothing.
        ads.ClickType(AdsManager.Coins_11000);
        Host.Step();
        Assert.Equal("1 / 3", packs.Find("Pack 1/Preview/Buy/Text").GetComponent<Text>().text);
        Assert.Equal(Start + 10700, GamePref.getCoin());

        // Item package 1 adds 4000 coins, 10 health items and 15 super-damage items.
        ads.ClickType(AdsManager.Item_1);
        Assert.Equal(Start + 14700, GamePref.getCoin());
        Assert.Equal(10, ItemPref.getHealthItem());
        Assert.Equal(15, ItemPref.getSuperDamageItem());

        var sale = Host.NewPrefab("SalePopup").AddComponent<SalePopupController>();
        sale.gameObject.AddComponent<Animator>();
        Fill(sale);
        At<Text>(sale.transform, "Content/Button/Text");
        At<Text>(sale.transform, "Content/Button/Sale/Text");
        At<Transform>(At<ScrollRect>(sale.transform, "Content/ScrollPanel").transform, "Content");
        Host.RegisterAsset("SalePopup", sale);
        // Weapon 2's sale item needs these children so the popup can fill its name, stats and
        // picture.
        var tenis = Prefab("PackWeaponTenis", typeof(SalePopupWeaponItemController)).GetComponent<SalePopupWeaponItemController>();
        tenis.WeaponID = 2;
        foreach (var path in new[] { "Name", "Info/Delay/Value", "Info/Power/Value" })
            At<Text>(tenis.transform, path);
        At<Image>(tenis.transform, "Info/Damage/Value/Image");
        At<Image>(tenis.transform, "Image");
        // The sale arrives from the server asynchronously, so the steps continue until isHasSale
        // reports it.
        StepUntil(SalePopupController.isHasSale);
        var popup = SalePopupController.showSalePopup();
        Host.Step();
        Assert.Equal("50%", popup.saleText.text);
        Assert.Equal("img_" + WeaponPref.weapons[2].resourceName, popup.transform.Find("Content/ScrollPanel/Content").GetChild(0).Find("Image").GetComponent<Image>().sprite.name);
        Assert.Equal("4.49 $", popup.transform.Find("Content/Button/Text").GetComponent<Text>().text);
        // The popup lists the package's three weapons, with the first showing weapon 2's picture.
        Assert.Equal(3, popup.transform.Find("Content/ScrollPanel/Content").childCount);

        popup.clickedBuy();
        Host.Step();
        Assert.False(WeaponPref.weapons[3].isTakeOwn());
        // The unpaid buy gives nothing. Once the package's resourceName is paid, weapons 2, 3 and
        // 4 are owned and weapon 2 is equipped, the popup's "show" flag clears and the sale ends.
        Store.SetPaid(ShopItemPackagesPref.packages[0].resourceName);
        popup.clickedBuy();
        Host.Step();
        Assert.True(new[] { 2, 3, 4 }.All(weapon => WeaponPref.weapons[weapon].isTakeOwn()));
        Assert.Equal(2, WeaponPref.GetNextUseWeapon());
        Assert.False(popup.GetComponent<Animator>().GetBool("show"));
        Assert.False(SalePopupController.isHasSale());
        // The package, all owned, is no longer offered in the shop.
        shop.switchTab(2);
        Assert.Equal(new[] { 5 }, Object.FindObjectsOfType<ShopItemPackageController>().Select(card => card.packageID));
    }

    [Fact]
    public void AChestIsBoughtWithDiamondsAndOpensToItsCoinsAndSometimesAnOutfit()
    {
        var coins = StartMenu();
        Music();
        var opening = Prefab<OpenChestPopupController>("Open Chest Popup");
        // The two reward layouts are coins only and coins with an outfit. Only the coin text is
        // wired.
        opening.rewardedTransforms = new[] { At<Transform>(opening.transform, "Coins"), At<Transform>(opening.transform, "Coins And Outfit") };
        opening.rewardedCoinTexts = new[] { At<Text>(opening.transform, "Coins/Text") };
        opening.AudioSource.clip = Resources.Load<AudioClip>("chest open");
        var prefab = ShopPrefab();
        var card = At<ShopChestItemController>(Page(prefab, 2), "Chest 3");
        card.ChestID = 2;
        Fill(card);
        coins.showShopCoin();
        var shop = Object.FindObjectOfType<ShopCoinController>();
        shop.switchTab(2);
        card = Object.FindObjectOfType<ShopChestItemController>();
        // Chest 2 costs 300 diamonds and gives 4000 coins, with a 60% chance of an outfit.
        Assert.Equal("300", card.Price.text);
        Assert.Equal("+4000 coins", card.RewardCoin.text);
        Assert.Equal("+60% chance of a random character", card.RewardChampion.text);
        // The chest prices are saved for the next start.
        Assert.Equal(300, ShopChestList.getPriceInformation()[2].DiamondPrice);

        card.ButtonClick();
        // With no diamonds the click opens nothing.
        Assert.Null(Object.FindObjectOfType<OpenChestPopupController>());

        GamePref.addDiamond(6000);
        int opened = 0;
        bool outfit = false;
        // 6000 diamonds pays for 20 chests at 300 each. The loop stops at the first outfit, or
        // after 20 opens if none comes.
        while (!outfit && opened < 20)
        {
            card.ButtonClick();
            opened++;
            var chest = Object.FindObjectOfType<OpenChestPopupController>();
            Host.Step();
            chest.OpenButton();
            Assert.Equal(0, ShopChestList.chests[2].getNumber());
            // Each open adds exactly 4000 coins. For example, after 3 opens the coins are 500 +
            // 12000 = 12500.
            Assert.Equal(Start + 4000 * opened, GamePref.getCoin());
            Assert.Equal("4000", chest.rewardedCoinTexts[0].text);
            outfit = chest.rewardedTransforms[1].gameObject.activeSelf;
            // The wait lets the opening animation finish before closing. ChestFullyClosed is
            // called by hand, as the animation's end would call it.
            Host.StepSeconds(1.2f);
            chest.CloseButton();
            chest.ChestFullyClosed();
            Host.Step();
        }
        Assert.True(outfit);
        // Diamonds spent match the opens: for 3 opens, 6000 − 900 = 5100.
        Assert.Equal(6000 - 300 * opened, GamePref.getDiamond());
        Assert.NotEqual(0, ShopArmorList.getCurrentArmor().index);
        Assert.True(shop.changedWeapon);
    }

    [Fact]
    public void WithNoKeysLeftAVideoGivesThreeAndTwoHundredDiamondsGiveFive()
    {
        StartMenu();
        var notEnough = Host.NewPrefab("Not Enough Key").AddComponent<NotEnoughKeyPopupController>();
        Fill(notEnough);
        Host.RegisterAsset("Not Enough Key", notEnough);
        var keys = KeyView();
        // Taking away five keys leaves none. Both clicks then try to open the popup, but only one
        // appears.
        PlayLifePref.AddFullKey(-5);
        keys.ButtonClicked();
        keys.ButtonClicked();
        var popup = Object.FindObjectsOfType<NotEnoughKeyPopupController>().Single();

        // With no diamonds, the diamond buy leaves the popup open. The video gives 3 keys and
        // closes it, which shows as "3/5".
        popup.BuyDiamond();
        Host.StepSeconds(0.5f);
        Assert.True(popup != null);
        popup.BuyAds();
        Host.StepSeconds(0.5f);
        Assert.True(popup == null);
        Assert.Equal(3, PlayLifePref.GetFullKey());
        Assert.Equal("<color=\"#FDDF00\">3</color>/5", keys.Texts[0].text);

        PlayLifePref.AddFullKey(-3);
        keys.ButtonClicked();
        // 250 diamonds buy a refill to 5 keys and leave 50, so the refill costs 200.
        GamePref.addDiamond(250);
        Object.FindObjectOfType<NotEnoughKeyPopupController>().BuyDiamond();
        Assert.Equal(5, PlayLifePref.GetFullKey());
        Assert.Equal(50, GamePref.getDiamond());
    }
}

/*
 * Covers the daily reward, the lucky wheel, the video reward and the key countdown by opening each
 * popup or scene from prefabs the test sets up, pressing its buttons and checking coins, items and
 * what is shown. Items adds up all four item counts so that a prize of any kind shows up.
 * PrizePaid reads the prize off the wheel's resting angle, and SpinScene builds the Spin scene
 * once the menu has loaded it. Where a test needs a new day, it deletes the date key from the
 * preferences.
 */
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The rewards and progression: daily reward, lucky wheel, video reward, keys and achievements.</summary>
public class RewardTests : MenuTest
{
    /// <summary>
    /// The sum of the four item counts, so an item prize of any kind shows as a change.
    /// </summary>
    static int Items() { return ItemPref.getHealthItem() + ItemPref.getSuperDamageItem() + ItemPref.getShieldItem() + ItemPref.getFreezeItem(); }

    [Fact]
    public void TheDailyRewardIsCollectedOnceADayDoubledByVideoAndTheFreeVideoGivesTheNextDaysEarly()
    {
        StartMenu();
        var prefab = Prefab<DailyRewardController>("Daily Reward");
        // Seven days, each with a day label and a tick for a collected day.
        prefab.items = Enumerable.Range(0, 7).Select(day => At<DailyRewardItemController>(prefab.transform, "Day " + day)).ToArray();
        foreach (var item in prefab.items)
        {
            item.dayText = At<Transform>(item.transform, "Day");
            item.tick = At<Transform>(item.transform, "Tick");
        }
        // On a day not yet collected the popup opens with only the first day ticked.
        DailyRewardController.checkDailyReward();
        var daily = Object.FindObjectOfType<DailyRewardController>();
        Host.Step();
        Assert.True(daily.items[0].tick.gameObject.activeSelf);
        Assert.False(daily.items[1].tick.gameObject.activeSelf);

        // Collecting pays the day's 100 coins, ticks the next day and hides both collect buttons.
        // A second collect or check on the same day pays nothing and opens no second popup.
        daily.CollectButton();
        Assert.Equal(Start + 100, GamePref.getCoin());
        Assert.True(daily.items[1].tick.gameObject.activeSelf);
        Assert.False(daily.collectButton.gameObject.activeSelf || daily.freeCollectButton.gameObject.activeSelf);
        daily.CollectButton();
        DailyRewardController.checkDailyReward();
        Assert.Equal(Start + 100, GamePref.getCoin());
        Assert.Single(Object.FindObjectsOfType<DailyRewardController>());

        // The next day, the video doubles the day's two super damage items.
        var today = DateTime.Now.ToString("dd/MM/yyyy");
        // Today's date in dd/MM/yyyy form is the preference key that marks the day as collected,
        // and deleting it lets today count as new.
        PlayerPrefs.DeleteKey(today);
        // The daily multiplier video pays the day's two super damage items twice, making 4.
        Object.FindObjectOfType<AdsManager>().ClickType(AdsManager.DailyRewardMul);
        Assert.Equal(4, ItemPref.getSuperDamageItem());

        // The day after, the free video gives the next day's reward (a super damage, a shield and
        // 200 coins) and moves on past it.
        PlayerPrefs.DeleteKey(today);
        // 200 coins on top of the earlier 100 make Start + 300, super damage goes from 4 to 5, and
        // the day id moves to 4.
        daily.FreeCollectButton();
        Assert.Equal(Start + 300, GamePref.getCoin());
        Assert.Equal(5, ItemPref.getSuperDamageItem());
        Assert.Equal(1, ItemPref.getShieldItem());
        Assert.Equal(4, DailyRewardPref.getDayID());
        Assert.False(Shown(daily.popup));
    }

    /// <summary>A countdown that shows its time in a text of its own, hidden as a template.</summary>
    static CountdownController Countdown(Transform parent)
    {
        At<Text>(parent, "Countdown");
        return At<CountdownController>(parent, "Countdown");
    }

    /// <summary>
    /// The Spin scene: the wheel of ten prizes (two turns over two seconds), its mark, and the free,
    /// video and coin buttons with the countdown to the next free spin.
    /// </summary>
    static SpinRewardController SpinScene()
    {
        var scene = new GameObject("Spin");
        scene.SetActive(false);
        var wheel = At<SpinEngine>(scene.transform, "Wheel");
        // 720 degrees over 2 seconds on a linear curve is two full turns, so a spin is over well
        // within PrizePaid's 3 seconds.
        var turns = new SpinEngine.Curve { duration = 2, distance = 720, curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)) };
        wheel.curve = new SpinEngine.SequenceCurve { curves = new[] { turns } };
        wheel.mark = At<Transform>(scene.transform, "Mark");
        var spin = wheel.gameObject.AddComponent<SpinController>();
        spin.audioSource = wheel.gameObject.AddComponent<AudioSource>();
        spin.SpinSoundCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        var reward = scene.AddComponent<SpinRewardController>();
        reward.spin = spin;
        reward.countdownPrefab = Countdown(scene.transform);
        reward.freeSpinButton = At<Animator>(scene.transform, "Free").transform;
        reward.videoSpinButton = At<Animator>(scene.transform, "Video").transform;
        reward.coinSpinButton = At<Animator>(scene.transform, "Coins").transform;
        scene.AddComponent<SpinRewardSceneController>();
        // The scene is wired while inactive and activated once, then stepped so its controllers
        // start.
        scene.SetActive(true);
        Host.Step();
        return reward;
    }

    /// <summary>
    /// Waits out a spin and checks that the wheel rests on the tile its mark shows and that tile's
    /// prize was paid: 250, 450, 750, 1200 or 2100 coins ×10 on the even tiles, items on the odd ones.
    /// </summary>
    static void PrizePaid(SpinRewardController reward)
    {
        long coins = GamePref.getCoin();
        int items = Items();
        Host.StepSeconds(3f);
        var wheel = reward.spin.engine;
        // Each tile covers 36 degrees. The mark counts back from 360: a mark at 324 gives 36/36,
        // tile 1. The wheel is shifted by half a tile: 40 + 18 = 58, and 58/36 floors to tile 1.
        int tile = Mathf.RoundToInt((360f - wheel.mark.localRotation.eulerAngles.z) / 36f) % 10;
        Assert.Equal(tile, (int)((wheel.transform.localRotation.eulerAngles.z + 18f) / 36f) % 10);
        Assert.Equal(coins + new[] { 2500, 0, 4500, 0, 7500, 0, 12000, 0, 21000, 0 }[tile], GamePref.getCoin());
        Assert.Equal(items + new[] { 0, 10, 0, 50, 0, 60, 0, 90, 0, 80 }[tile], Items());
    }

    /// <summary>
    /// A spin button's visibility is its Animator's show flag, not activeSelf.
    /// </summary>
    static bool Showing(Transform button) { return button.GetComponent<Animator>().GetBool("show"); }

    [Fact]
    public void TheWheelSpinsForAVideoOrFiveThousandCoinsAndIsFreeTwentyMinutesAfterTheLastFreeSpin()
    {
        StartMenu();
        // After the spin time is reset there is no free spin, so only the video and coin buttons
        // show.
        SpinRewardPref.resetSpinTime();
        SceneManager.spin();
        Host.Step();
        var reward = SpinScene();
        Assert.True(Showing(reward.videoSpinButton) && Showing(reward.coinSpinButton));
        Assert.False(Showing(reward.freeSpinButton));
        // With too few coins for a coin spin, nothing is taken.
        reward.coinSpin();
        Assert.Equal(Start, GamePref.getCoin());

        // With 5000 more coins, the coin spin takes exactly 5000.
        GamePref.addCoin(5000);
        reward.coinSpin();
        Assert.Equal(Start, GamePref.getCoin());
        // The video button hides while the wheel turns and shows again after the prize.
        reward.videoSpin();
        Assert.False(Showing(reward.videoSpinButton));
        PrizePaid(reward);
        Assert.True(Showing(reward.videoSpinButton));
        reward.videoSpin();
        PrizePaid(reward);

        // Twenty minutes (1200 s) later the free button shows again. Using it makes the spin
        // notice unavailable.
        Host.StepSeconds(1200f);
        Assert.True(Showing(reward.freeSpinButton));
        reward.freeSpin();
        PrizePaid(reward);
        Assert.False(SpinNotificationController.isAvailable());
        Object.FindObjectOfType<SpinRewardSceneController>().backButton();
        Host.Step();
        Assert.Equal("StartMenu", SceneManager.GetActiveScene().name);

        // The start menu's spin button counts down to the free spin, whose notice then opens the wheel.
        Make<Canvas>("Canvas");
        Prefab<SpinNotificationController>("Spin Notification");
        var menu = new GameObject("Spin Button");
        menu.SetActive(false);
        var button = menu.AddComponent<SpinButtonController>();
        button.countdownPrefab = Countdown(menu.transform);
        button.mark = At<Transform>(menu.transform, "Ready");
        menu.SetActive(true);
        Host.Step();
        Assert.False(button.mark.gameObject.activeSelf);
        Assert.StartsWith("19:5", menu.GetComponentInChildren<CountdownController>().text.text);
        // While the countdown runs the notice doesn't open. After another 1200 s the mark shows,
        // and the notice's button opens the Spin scene.
        SpinNotificationController.show();
        Assert.Null(Object.FindObjectOfType<SpinNotificationController>());
        Host.StepSeconds(1200f);
        Assert.True(button.mark.gameObject.activeSelf);
        SpinNotificationController.show();
        Object.FindObjectOfType<SpinNotificationController>().ButtonClicked();
        Host.Step();
        Assert.Equal("Spin", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AWatchedVideoOffersCoinsAndTheTwoItemsThePlayerHasFewestOfAndPaysThemOnce()
    {
        var prefab = Prefab<VideoRewardController>("VideoReward");
        prefab.item1 = At<VideoRewardItemContentController>(prefab.transform, "Item 1");
        prefab.item2 = At<VideoRewardItemContentController>(prefab.transform, "Item 2");
        prefab.coinItem = At<VideoRewardCoinContentController>(prefab.transform, "Coins");
        Fill(prefab.item1);
        Fill(prefab.item2);
        Fill(prefab.coinItem);
        // The item names in the order health, super damage, shield, freeze.
        prefab.itemsInfo = new[] { "health", "super damage", "shield", "freeze" }.Select(name => new VideoRewardController.ItemInfo { name = name }).ToArray();
        // No video can be shown before the ads are set up.
        VideoRewardController.potentialVideoReward();
        Assert.Null(Object.FindObjectOfType<VideoRewardController>());

        StartMenu();
        // Ten shields and ten freezes leave health and super damage as the fewest, so those two
        // are offered. The coins offered are 100 or 200.
        ItemPref.addShieldItem(10);
        ItemPref.addFreezeItem(10);
        VideoRewardController.potentialVideoReward();
        var video = Object.FindObjectOfType<VideoRewardController>();
        Assert.True(Shown(video.GetComponent<Popup>()));
        int coins = int.Parse(video.coinItem.coin.text);
        int items = int.Parse(video.item1.number.text) + int.Parse(video.item2.number.text);
        Assert.Contains(coins, new[] { 100, 200 });

        // The second collect pays nothing more. The coins rise once by the offered amount, and the
        // two offered items by their shown numbers.
        video.collectButton();
        video.collectButton();
        Assert.False(Shown(video.GetComponent<Popup>()));
        Assert.Equal(Start + coins, GamePref.getCoin());
        Assert.Equal(items, ItemPref.getHealthItem() + ItemPref.getSuperDamageItem());
        Assert.Equal(20, ItemPref.getShieldItem() + ItemPref.getFreezeItem());
    }

    [Fact]
    public void TheKeysShowTheirCountAndTheTimeToTheNextKeyAndRefreshWhenItComes()
    {
        // Five keys less two leaves 3 of 5.
        PlayLifePref.AddFullKey(-2);
        // 299.7 of the 300 seconds to the next key have passed.
        PlayLifePref.setLife(0.999);
        var keys = KeyView();
        bool hidden = false;
        keys.countdown.TimeCountHide.AddListener(() => hidden = true);
        Host.Step();
        // 0.3 s remain, shown as 00:00.
        Assert.Equal("<color=\"#FDDF00\">3</color>/5", keys.Texts[0].text);
        Assert.Equal("00:00", keys.countdown.timeCount.text);

        // Half a second of real time plus a one-second step carry past the remaining 0.3 s. The
        // key arrives, making 4 of 5, and the next 300 s count starts at 04:5x.
        Thread.Sleep(500);
        Host.StepSeconds(1f);
        Assert.Equal("<color=\"#FDDF00\">4</color>/5", keys.Texts[0].text);
        Assert.StartsWith("04:5", keys.countdown.timeCount.text);
        Assert.False(hidden);

        // Keys given over the five are kept, and the countdown hides.
        PlayLifePref.AddFullKey(3);
        // UpdateUIAll refreshes every key view. Over the limit the color covers the whole 7/5
        // rather than only the count.
        PlayLifeViewController.UpdateUIAll();
        Host.StepSeconds(1f);
        Assert.Equal("<color=\"#FDDF00\">7/5</color>", keys.Texts[0].text);
        Assert.True(hidden);
    }
}

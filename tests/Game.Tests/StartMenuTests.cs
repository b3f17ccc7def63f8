/*
 * Drives the start menu through the test host and checks what a player sees and triggers there.
 * The constructor registers the build scenes, the music, the three popup prefabs and the
 * boot-scene singletons. StartMenu then rebuilds the canvas objects the menu controller reads,
 * adds the controller and steps once, so each visit starts from a fresh scene. The tests check
 * which popup opens on a visit, where each menu button leads, and that sound and vibration
 * settings survive Host.Reset with keepSavedPrefs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The start menu: what it shows on a visit, its buttons, sound and vibration.</summary>
public class StartMenuTests : GameTest
{
    public StartMenuTests()
    {
        // Puts the last notice well in the past, so the 30-second wait does not block the first
        // queued notice.
        StartSceneController.lastNotificationTime = -60f;
        // Scene names used by the button test must be among these build scenes, or loading them
        // would have no target.
        Host.SetBuildScenes("Boot", SceneManager.StartMenuScene, SceneManager.SelectCharacterScene, SceneManager.SpinScene);
        Music();
        // Popups() reports these prefab names with Unity's "(Clone)" suffix, because Instantiate
        // adds it to each copy.
        Prefab<DailyRewardController>("Daily Reward");
        Prefab<OpenChestPopupController>("Open Chest Popup");
        Prefab<RemoveAdsPopupController>("Remove Ads Popup");
        // What the boot scene keeps for the whole run.
        Make<ShowAds>();
        Make<SDKManager>();
        Make<PurchaseInappHandler>();
    }

    /// <summary>The start menu's objects, as its scene holds them, one frame after it loads.</summary>
    static StartSceneController StartMenu()
    {
        var canvas = Make<Canvas>("Canvas");
        // These paths must match the ones the menu controller looks up; the first test finds Score
        // by the same path.
        At<Text>(canvas.transform, "SinglePlayer/GameObject/Score");
        At<Text>(canvas.transform, "Coins/Number");
        At<CoinController>(canvas.transform, "Coins");
        var menu = Make<StartSceneController>();
        Host.Step();
        return menu;
    }

    static string[] Popups()
    {
        // Lists every live Popup by name, so an empty array means no popup is open.
        return Object.FindObjectsOfType<Popup>().Select(p => p.name).ToArray();
    }

    [Fact]
    public void AVisitShowsTheBestScoreStartsTheMusicAndTheBannerAndOnePopup()
    {
        GamePref.updateScore(42);
        var music = BackgroundAudioController.i;
        // Starting at zero means the later check for 1 proves the menu raised the volume.
        music.AudioSource.volume = 0f;
        var banner = new System.Collections.Generic.List<bool>();
        BannerAdsVisibility.Init();
        var listener = GlobalFunction.returnBannerVisibility;
        GlobalFunction.returnBannerVisibility = visible => { banner.Add(visible); listener(visible); };

        StartMenu();
        Assert.Equal("Best score: 42", GameObject.Find("SinglePlayer/GameObject/Score").GetComponent<Text>().text);
        Assert.Equal("500", Object.FindObjectOfType<CoinController>().GetComponentInChildren<Text>().text);
        Assert.Equal(new[] { "Daily Reward(Clone)" }, Popups());
        // The banner shows, and the daily reward hides it while it is open.
        Assert.Equal(new[] { true, false }, banner);
        GlobalFunction.returnBannerVisibility = listener;
        // After half a second the menu music is at full volume and the gameplay track is silent.
        Host.StepSeconds(0.5f);
        Assert.Equal(1f, music.AudioSource.volume);
        Assert.Equal(0f, music.GameplayAudioSource.volume);
    }

    [Fact]
    public void AChestComesBeforeTheDailyRewardAndTheNoticeWaitsThirtySeconds()
    {
        // Owning one chest in the first slot makes the chest popup open instead of the daily
        // reward.
        ShopChestList.chests[0].addNumber(1);
        StartMenu();
        Assert.Equal(new[] { "Open Chest Popup(Clone)" }, Popups());

        // Chest opened and today's reward taken: the notice queue has its turn, once per 30 s.
        ShopChestList.chests[0].addNumber(-1);
        DailyRewardPref.setTodayRewarded();
        StartScreenNotificationController.SetNotificationQueue(new[] { 1, 1 });
        // Seeding Unity's Random makes any random choice during this visit repeat on every run.
        Random.InitState(3);
        // The scene reload clears the old objects, so StartMenu must rebuild them for the new
        // visit.
        SceneManager.startMenu();
        Host.Step();
        StartMenu();
        Assert.Equal(new[] { "Remove Ads Popup(Clone)" }, Popups());

        // This second visit comes less than 30 s after the notice, so no popup opens.
        SceneManager.startMenu();
        Host.Step();
        StartMenu();
        Assert.Empty(Popups());
    }

    [Fact]
    public void MenuButtonsOpenCharacterSelectForEachModeAndTheWheel()
    {
        var menu = StartMenu();
        menu.twoPlayerButton();
        Host.Step();
        Assert.Equal(SceneManager.SelectCharacterScene, SceneManager.GetActiveScene().name);
        // The two-player button clears SinglePlayer; online play sets it and sets isLvL to 1,
        // while play sets isLvL to 0.
        Assert.False(SelectCharacterController.SinglePlayer);

        menu = StartMenu();
        menu.onlinePlayButton();
        Host.Step();
        Assert.True(SelectCharacterController.SinglePlayer);
        Assert.Equal(1, LvLSelectManager.isLvL);

        menu = StartMenu();
        menu.playButton();
        Host.Step();
        Assert.Equal(0, LvLSelectManager.isLvL);

        menu = StartMenu();
        menu.spinButton();
        Host.Step();
        Assert.Equal(SceneManager.SpinScene, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SoundAndVibrationTogglesAreSavedAndObeyedAndSoundsPlayOnce()
    {
        // The object stays inactive while its parts are added, so the toggle first runs with both
        // sprites already set.
        var sound = new GameObject("Sound");
        sound.SetActive(false);
        sound.AddComponent<Image>();
        var button = sound.AddComponent<Button>();
        var toggle = sound.AddComponent<SoundButtonController>();
        toggle.soundOn = new Sprite();
        toggle.soundOff = new Sprite();
        sound.SetActive(true);
        Assert.Same(toggle.soundOn, sound.GetComponent<Image>().sprite);

        // One click switches sound off: the sprite flips and AudioListener.volume drops to 0.
        button.OnPointerClick(null);
        Assert.Same(toggle.soundOff, sound.GetComponent<Image>().sprite);
        Assert.Equal(0f, AudioListener.volume);
        Make<SoundPlay>().PlaySound("Respawn");
        // Exactly one shot was recorded for the sound.
        Assert.Equal("Respawn", SoundController.i.AudioSource.shots.Single().name);
        // The off setting is saved, so it is still off after the reset.
        Host.Reset(keepSavedPrefs: true);
        Assert.False(SoundButtonController.isSoundEnable());

        var vibrate = new GameObject("Vibrate");
        vibrate.SetActive(false);
        // The vibrate toggle shows or hides these two children by name.
        new GameObject("ON").transform.SetParent(vibrate.transform);
        new GameObject("OFF").transform.SetParent(vibrate.transform);
        var vibration = vibrate.AddComponent<VibrateButtonController>();
        vibrate.SetActive(true);
        int before = Handheld.vibrations;
        VibrateButtonController.Vibrate();
        vibration.SetVibrate(false);
        VibrateButtonController.Vibrate();
        // Only the call made before vibration was switched off reached Handheld.
        Assert.Equal(before + 1, Handheld.vibrations);
        Assert.False(vibrate.transform.Find("ON").gameObject.activeSelf);
        Assert.True(vibrate.transform.Find("OFF").gameObject.activeSelf);
        Application.Quit();
        // Even after a quit and a reset, the saved off setting still blocks vibration.
        Host.Reset(keepSavedPrefs: true);
        VibrateButtonController.Vibrate();
        Assert.Equal(before + 1, Handheld.vibrations);
    }
}

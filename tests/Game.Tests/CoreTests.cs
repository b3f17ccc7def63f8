using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CoreTests : GameTest
{
    /// <summary>A component on an inactive object, so its fields can be set before Awake, as a scene holds them.</summary>
    static T MakeInactive<T>() where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    /// <summary>Saves the play-life timer as the game does: wall-clock seconds, here some seconds ago.</summary>
    static void LifeTimerSecondsAgo(double seconds)
    {
        PlayerPrefs.SetString("Life", (DateTime.Now.Ticks / 10000000.0 - seconds).ToString());
    }

    [Fact]
    public void EachSceneManagerMethodLoadsItsScene()
    {
        var loads = new (Action load, string scene)[]
        {
            (SceneManager.startMenu, "StartMenu"),
            (() => SceneManager.SelectCharacter(false), "SelectCharacter"),
            (SceneManager.spin, "Spin"),
            (SceneManager.playingScene, "PlayingScene"),
        };
        foreach (var (load, scene) in loads)
        {
            load();
            Host.Step();
            Assert.Equal(scene, SceneManager.GetActiveScene().name);
        }
        Assert.False(SelectCharacterController.SinglePlayer);
        SceneManager.SelectCharacter();
        Host.Step();
        Assert.True(SelectCharacterController.SinglePlayer);

        var inScene = new GameObject("Enemy");
        SceneManager.resetCurrentScene();
        Host.Step();
        Assert.Equal("SelectCharacter", SceneManager.GetActiveScene().name);
        Assert.True(inScene == null);
    }

    [Fact]
    public void TweenReachesItsEndAndFinishesOnScaledAndUnscaledTime()
    {
        var loading = MakeInactive<LoadingController>();
        loading.Image = loading.gameObject.AddComponent<Image>();
        loading.gameObject.SetActive(true);
        var silk = MakeInactive<SpiderSilkController>();
        silk.duration = 1f;
        silk.Silk = new GameObject("Silk").AddComponent<ParticleSystem>();
        silk.Destination = new GameObject("Rival").transform;
        silk.DestinationLocalPosition = new Vector3(10, 0, 0);
        int silkFinished = 0;
        silk.OnFinish.AddListener(() => silkFinished++);
        silk.gameObject.SetActive(true);
        Time.timeScale = 0f;
        Host.Step();
        bool loadingFinished = false;
        loading.GetComponent<TweenAction>().onFinish += () => loadingFinished = true;

        Host.StepSeconds(15f);
        Assert.InRange(loading.Image.fillAmount, 0.49f, 0.51f);
        Host.StepSeconds(15f);
        Assert.Equal(1f, loading.Image.fillAmount);
        Assert.True(loadingFinished);
        Assert.Null(loading.GetComponent<TweenAction>());
        Assert.Equal(Vector3.zero, silk.Silk.transform.position);
        Assert.Equal(0, silkFinished);

        Time.timeScale = 1f;
        Host.StepSeconds(0.5f);
        Assert.InRange(silk.Silk.transform.position.x, 4f, 6f);
        Host.StepSeconds(0.6f);
        Assert.Equal(new Vector3(10, 0, 0), silk.Silk.transform.position);
        Assert.Equal(1, silkFinished);
    }

    [Fact]
    public void PlayLivesRefillOnePerFiveMinutesUpToFive()
    {
        PlayerPrefs.SetInt("zo", 2);
        LifeTimerSecondsAgo(650);
        Assert.Equal(4, PlayLifePref.GetFullKey());

        LifeTimerSecondsAgo(3000);
        Assert.Equal(5, PlayLifePref.GetFullKey());
        Assert.Equal(5, PlayerPrefs.GetInt("zo"));

        // Spending a life from full starts the timer now: nothing is refilled yet.
        PlayLifePref.AddFullKey(-1);
        Assert.Equal(4, PlayLifePref.GetFullKey());
    }

    [Fact]
    public void CoinsAndDiamondsSurviveARestartEncryptedAndNeverGoBelowZero()
    {
        Assert.Equal(500, GamePref.getCoin());
        GamePref.addCoin(300);
        GamePref.addDiamond(40);
        Host.Reset(keepSavedPrefs: true);
        Assert.Equal(800, GamePref.getCoin());
        Assert.Equal(40, GamePref.getDiamond());
        Assert.False(long.TryParse(PlayerPrefs.GetString("temphanddata"), out _));
        Assert.False(long.TryParse(PlayerPrefs.GetString("diamond"), out _));

        var diamonds = MakeInactive<DiamondController>();
        new GameObject("Number").AddComponent<Text>().transform.SetParent(diamonds.transform);
        diamonds.gameObject.SetActive(true);
        Host.Step();
        Assert.Equal("40", diamonds.GetComponentInChildren<Text>().text);

        GamePref.addDiamond(-100);
        GamePref.addCoin(-1000);
        DiamondController.UpdateUIAll();
        Host.StepSeconds(1f);
        Assert.Equal("0", diamonds.GetComponentInChildren<Text>().text);
        Assert.Equal(0, GamePref.getDiamond());
        Assert.Equal(0, GamePref.getCoin());

        // A save from before the encrypted key: the old plain key is read.
        PlayerPrefs.DeleteKey("temphanddata");
        PlayerPrefs.SetString("Coin", "1200");
        Assert.Equal(1200, GamePref.getCoin());
    }

    [Fact]
    public void ItemCountsAndGuideStepsSurviveARestart()
    {
        ItemPref.addShieldItem(3);
        ItemPref.addHealthItem(2);
        ItemPref.addFreezeItem(-5);
        GuidePref.isAimingGuided.setValue(true);
        Host.Reset(keepSavedPrefs: true);

        var shield = MakeInactive<ItemNumberCountController>();
        shield.type = "shield";
        shield.text = shield.gameObject.AddComponent<Text>();
        shield.gameObject.SetActive(true);
        Host.Step();
        Assert.Equal("3", shield.text.text);
        ItemPref.addShieldItem(-1);
        shield.UpdateNumberCount();
        Assert.Equal("2", shield.text.text);
        Assert.Equal(2, ItemPref.getHealthItem());
        Assert.Equal(0, ItemPref.getFreezeItem());
        Assert.True(GuidePref.isAimingGuided.getValue());
        Assert.False(GuidePref.isBoomGuided.getValue());
    }

    [Fact]
    public void AchievementProgressRisesAcrossRestartsAndPaysWhenComplete()
    {
        // The shipped asset: 10 online matches pay 500 coins.
        for (int i = 0; i < 9; i++)
            Assert.False(ArchievementList.instance.addPlayMultiplayerModeAchievement(1));
        Host.Reset(keepSavedPrefs: true);
        Assert.Equal(500, GamePref.getCoin());
        Assert.True(ArchievementList.instance.addPlayMultiplayerModeAchievement(1));
        Assert.Equal(1000, GamePref.getCoin());
        // Completed, it counts again from 0.
        Assert.False(ArchievementList.instance.addPlayMultiplayerModeAchievement(1));
        Assert.Equal(1000, GamePref.getCoin());
    }
}

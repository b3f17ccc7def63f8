/*
 * Checks single game classes and saved state one at a time, with GameTest's Make and Set building
 * components and Host stepping the clock. Host.Reset with keepSavedPrefs stands for quitting and
 * relaunching: statics start over but PlayerPrefs stay, so whatever survives must come from the
 * saved keys.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CoreTests : GameTest
{
    /// <summary>Saves the play-life timer as the game does: wall-clock seconds, here some seconds ago.</summary>
    static void LifeTimerSecondsAgo(double seconds)
    {
        // Ticks are 100 ns, so dividing by 10,000,000 gives seconds; subtracting dates the save
        // that many seconds back.
        PlayerPrefs.SetString("Life", (DateTime.Now.Ticks / 10000000.0 - seconds).ToString());
    }

    [Fact]
    public void AShapeIsPlacedOnAFreeCellWhenTheFirstCellIsTaken()
    {
        // Only grid[0][0] is not negative, and the check requires a cell with a negative value, so
        // the one-cell shape must skip the first cell.
        int[][] grid = { new[] { 0, -1 }, new[] { -1, -1 } };
        var at = MatrixGrabFunction.GetRandomPosition(grid, new[] { new[] { 0 } });
        Assert.True(at.x >= 0 && grid[at.y][at.x] < 0);
    }

    [Fact]
    public void AJointSavedAgainstATurnedImageKeepsASignedAngle()
    {
        var limb = new GameObject("Arm");
        var joint = limb.AddComponent<HingeJoint2D>();
        joint.limits = new JointAngleLimits2D { min = -30, max = 30 };
        // The image turned to 350 degrees must count as -10, not 350: -30 - 10 = -40 and 30 - 10 =
        // 20.
        Make<Transform>("Image", limb.transform).localRotation = Quaternion.Euler(0, 0, 350);
        var saved = JointUtility.getAllJoint(new[] { limb }, "Image")[0];
        Assert.Equal(-40f, saved.limitMin, 2);
        Assert.Equal(20f, saved.limitMax, 2);
    }

    [Fact]
    public void TweenReachesItsEndAndFinishesOnScaledAndUnscaledTime()
    {
        var loading = Make<LoadingController>(active: false);
        loading.Image = loading.gameObject.AddComponent<Image>();
        loading.gameObject.SetActive(true);
        var silk = Make<SpiderSilkController>(active: false);
        silk.duration = 1f;
        silk.Silk = new GameObject("Silk").AddComponent<ParticleSystem>();
        silk.Destination = new GameObject("Rival").transform;
        silk.DestinationLocalPosition = new Vector3(10, 0, 0);
        int silkFinished = 0;
        silk.OnFinish.AddListener(() => silkFinished++);
        silk.gameObject.SetActive(true);
        // At time scale 0 the loading fill still advances, so it runs on unscaled time, while the
        // silk stays put.
        Time.timeScale = 0f;
        Host.Step();
        bool loadingFinished = false;
        loading.GetComponent<TweenAction>().onFinish += () => loadingFinished = true;

        // A 30 s fill: about half at 15 s and full at 30 s, when the TweenAction raises onFinish
        // and removes itself.
        Host.StepSeconds(15f);
        Assert.InRange(loading.Image.fillAmount, 0.49f, 0.51f);
        Host.StepSeconds(15f);
        Assert.Equal(1f, loading.Image.fillAmount);
        Assert.True(loadingFinished);
        Assert.Null(loading.GetComponent<TweenAction>());
        Assert.Equal(Vector3.zero, silk.Silk.transform.position);
        Assert.Equal(0, silkFinished);

        Time.timeScale = 1f;
        // The silk's one-second tween is about half of its 10 units along at 0.5 s, and done with
        // one OnFinish call by 1.1 s.
        Host.StepSeconds(0.5f);
        Assert.InRange(silk.Silk.transform.position.x, 4f, 6f);
        Host.StepSeconds(0.6f);
        Assert.Equal(new Vector3(10, 0, 0), silk.Silk.transform.position);
        Assert.Equal(1, silkFinished);
    }

    [Fact]
    public void PlayLivesRefillOnePerFiveMinutesUpToFive()
    {
        // Two lives and 650 s since the timer: 650 / 300 gives 2 whole refills, so 4.
        PlayerPrefs.SetInt("zo", 2);
        LifeTimerSecondsAgo(650);
        Assert.Equal(4, PlayLifePref.GetFullKey());

        // 3000 s would give ten refills; the count stops at five and writes that back to zo.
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
        // The 500 start plus the 300 added must come back from the saved keys after the restart.
        Host.Reset(keepSavedPrefs: true);
        Assert.Equal(800, GamePref.getCoin());
        Assert.Equal(40, GamePref.getDiamond());
        // Neither stored string parses as a number, so the totals are not kept as plain digits.
        Assert.False(long.TryParse(PlayerPrefs.GetString("temphanddata"), out _));
        Assert.False(long.TryParse(PlayerPrefs.GetString("diamond"), out _));

        var diamonds = Make<DiamondController>(active: false);
        new GameObject("Number").AddComponent<Text>().transform.SetParent(diamonds.transform);
        diamonds.gameObject.SetActive(true);
        Host.Step();
        Assert.Equal("40", diamonds.GetComponentInChildren<Text>().text);

        // Overspending clamps both totals at zero; UpdateUIAll refreshes every live
        // DiamondController label.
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
    public void AchievementProgressRisesAcrossRestartsAndPaysWhenComplete()
    {
        // The shipped asset: 10 online matches pay 500 coins.
        for (int i = 0; i < 9; i++)
            Assert.False(ArchievementList.instance.addPlayMultiplayerModeAchievement(1));
        Host.Reset(keepSavedPrefs: true);
        Assert.Equal(500, GamePref.getCoin());
        // The tenth match completes it and pays 500 on top of the start's 500.
        Assert.True(ArchievementList.instance.addPlayMultiplayerModeAchievement(1));
        Assert.Equal(1000, GamePref.getCoin());
        // Completed, it counts again from 0.
        Assert.False(ArchievementList.instance.addPlayMultiplayerModeAchievement(1));
        Assert.Equal(1000, GamePref.getCoin());
        // No asset for rank 6; the all-in event has none either, so it is only counted.
        Assert.False(ArchievementList.instance.setOnlineTopAchievement(5));
        Assert.False(ArchievementList.instance.addOnlinePlayAllinAchievement(1));
        Assert.Equal(1000, GamePref.getCoin());
    }
}

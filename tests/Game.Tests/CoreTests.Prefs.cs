using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The saved-value jobs, which need GamePref: left out of the test build (Game.Tests.csproj) until
// GamePref compiles, that is until GlobalFunction (services) lands.
public partial class CoreTests
{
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
        var buyCoins = ScriptableObject.CreateInstance<BuyCoinsArchievement>();
        buyCoins.maximumValue = 3;
        buyCoins.bonusCoin = 100;
        Host.RegisterAsset("BuyCoinsAchievement", buyCoins);

        Assert.False(ArchievementList.instance.addBuyCoinsAchievement(1));
        Assert.False(ArchievementList.instance.addBuyCoinsAchievement(1));
        Host.Reset(keepSavedPrefs: true);
        Host.RegisterAsset("BuyCoinsAchievement", buyCoins);
        Assert.Equal(500, GamePref.getCoin());
        Assert.True(ArchievementList.instance.addBuyCoinsAchievement(1));
        Assert.Equal(600, GamePref.getCoin());
        // Completed, it counts again from 0.
        Assert.False(ArchievementList.instance.addBuyCoinsAchievement(1));
        Assert.Equal(600, GamePref.getCoin());
    }
}

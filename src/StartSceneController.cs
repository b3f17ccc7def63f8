using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets up the start menu. Awake initializes services such as VIP status, ad visibility, sound,
/// online status and background audio. Start sets the frame rate and banner ads, fills in the best
/// score, optionally opens the coin shop, then shows one startup popup chosen by priority. The
/// button handlers set the game mode and load scenes.
/// </summary>
public class StartSceneController : MonoBehaviour
{
    public static bool showShopWeapon;
    public static bool showShopArmor;

    private ShopCoinController shopCoin;
    /// <summary>
    /// Static, so it keeps its value across reloads of this scene.
    /// </summary>
    private static bool BannerInitialized = false;

    /// <summary>
    /// Starts at -60 so the first 30-second throttle check passes: now minus -60 is at least 60.
    /// </summary>
    public static float lastNotificationTime = -60f;

    private void Awake()
    {
        OnlineModePref.Init();

        GlobalFunction.InitVIPMember((isVipMember) =>
        {
            GamePref.UpdateVipMemberStatus(isVipMember);
            if (VIPMemberButtonController.i != null)
                VIPMemberButtonController.i.UpdateUI();
        }, (price) =>
        {
            VIPMemberPref.Price.setValue(price);
        });

        BannerAdsVisibility.Init();
        SoundController.InitSound();
        FOnStatus.Init();
        FOnStatus.IPPortInitialize();
        FOnStatus.ResetTopRank();
        BackgroundAudioController.Init();
        BackgroundAudioController.i.EnableSound(true);

        OnlineTopAchievementPref.UpdateOnlineTopAchievement();

        int iap = DuplicateCoinNotificationPref.getDuplicatePackage();

        var shopArmors = ShopArmorList.armors;
        var iaps = ShopPackageFunction.packagesInfo;
        var coins = ShopCoinPref.coinsInformation;
        var diamonds = ShopDiamondPref.diamonds;
        var chests = ShopChestList.chests;
        
        StartScreenNotificationController.InitNotification();

    }

    // Start is called before the first frame update
    void Start()
    {
        Application.targetFrameRate = 60;

        // The first load sets the banner state explicitly either way. Later loads only turn it on
        // when ads are not removed.
        if (!BannerInitialized)
        {
            BannerInitialized = true;
            if (!RemoveAdsPref.IsAdRemoved())
            {
                GlobalFunction.showAds(true);
            }
            else
            {
                GlobalFunction.showAds(false);
            }
        }
        else
        {
            if (!RemoveAdsPref.IsAdRemoved())
                GlobalFunction.showAds(true);
        }


        // Needs an object at this path with a Text component; otherwise the chained call throws.
        GameObject.Find("SinglePlayer/GameObject/Score").GetComponent<Text>().text = GameLanguage.getText("SSBestScore")+": " + GamePref.getScore().ToString();

        SoundButtonController.isSoundEnable();

        if (showShopWeapon)
        {
            // Created lazily under the upper canvas.
            if (shopCoin == null)
                shopCoin = Instantiate(Resources.Load<ShopCoinController>("ShopCoins"), UniGOFunc.uppderCanvas().transform, false);
            shopCoin.show(0);
        }
        else if (showShopArmor)
        {
        }
        // Cleared so the request affects only one scene load.
        showShopWeapon = false;
        showShopArmor = false;

        // Priority order: VIP chest, then chest popup, then daily reward, then spin notification,
        // else the general notice. After a chest closes, the daily reward is checked.
        if (VIPMemberPref.isAvailableVIPChestToday())
        {
            VIPMemberPref.OpenVIPChestToday(() =>
            {
                if (DailyRewardController.isAvailable())
                {
                    DailyRewardController.ShowDailyReward();
                }
            });
        }
        else if (OpenChestPopupController.IsAvailable())
        {
            OpenChestPopupController.OpenChest(() =>
            {
                if (DailyRewardController.isAvailable())
                {
                    DailyRewardController.ShowDailyReward();
                }
            });
        }
        else if (DailyRewardController.isAvailable())
        {
            DailyRewardController.ShowDailyReward();
        }
        else if (SpinNotificationController.isAvailable())
        {
            SpinNotificationController.show();
        }
        else
        {
            // Throttles the general notice to once per 30 s. A notice last shown at 100 is skipped
            // at 120 (20 s elapsed).
            float sinceLastNotice = Time.unscaledTime - lastNotificationTime;
            if (sinceLastNotice > 30f)
            {
                StartScreenNotificationController.ShowNotification();
                lastNotificationTime = Time.unscaledTime;
            }
        }
        
        ExecuteOnMainThreadController.Init();
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            FindObjectOfType<SDKManager>().Quit_UnityByType();
        }
    }

    #region ButtonClick
    public void playButton()
    {
        LvLSelectManager.isLvL = 0; // bot mode
        SceneManager.SelectCharacter();
    }

    public void twoPlayerButton()
    {
        LvLSelectManager.isLvL = 0;
        // Same mode value as playButton but with false, which selects two-player.
        SceneManager.SelectCharacter(false);
    }

    public void onlinePlayButton()
    {
        LvLSelectManager.isLvL = 1; // online mode
        SceneManager.SelectCharacter();
    }


    public void rateButton()
    {
        GlobalFunction.rateButton();
    }

    public void moreGameButton()
    {
        GlobalFunction.moreGameButton();
    }

    public void shopCoinButton()
    {
        FindObjectOfType<CoinController>().showWeapons();
    }

    public void spinButton()
    {
        SceneManager.spin();
    }

    public void rankButton()
    {
        GlobalFunction.Rank();
    }

    #endregion ButtonClick

    void OnDestroy()
    {
    }
}

/*
 * Routes rewarded-ad requests to their in-game rewards. A caller passes one of the string
 * constants below to ClickType, which stores it in the static ClickString, asks SDKManager to show
 * an ad and, unless the SDK type is AD, runs CallBack at once. CallBack switches on ClickString to
 * reward the matching shop, weapon, character or menu controller found in the scene, then clears
 * ClickString. Some shop entries pay out only after several watches, counted in PlayerPrefs with
 * the constant's own string as the key.
 */
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    #region 成就
    /// <summary>
    /// 掉落物品1
    /// </summary>
    public const string Item_1 = "Item_1";
    /// <summary>
    /// 掉落物品2
    /// </summary>
    public const string Item_2 = "Item_2";
    /// <summary>
    /// 掉落物品3
    /// </summary>
    public const string Item_3 = "Item_3";
    /// <summary>
    /// 掉落物品4
    /// </summary>
    public const string Item_4 = "Item_4";
    #endregion
    #region 金币
    /// <summary>
    /// 钱商店的3500个金币
    /// </summary>
    public const string Coins_3500 = "Coins_3500";
    /// <summary>
    /// 钱商店的11000个金币
    /// </summary>
    public const string Coins_11000 = "Coins_11000";
    /// <summary>
    /// 钱商店的19000个金币
    /// </summary>
    public const string Coins_19000 = "Coins_19000";
    #endregion
    #region 钻石
    /// <summary>
    /// 钻石商店的200个钻石
    /// </summary>
    public const string Dio_200 = "Dio_200";
    /// <summary>
    /// 钻石商店的500个钻石
    /// </summary>
    public const string Dio_500 = "Dio_500";
    /// <summary>
    /// 钻石商店的1000个钻石
    /// </summary>
    public const string Dio_1000 = "Dio_1000";
    #endregion
    #region 箭系列
    /// <summary>
    /// Each Trial_Archer_N constant rewards weaponItemControllers[N - 1] in CallBack, so index 0 of
    /// that array is never reached from here.
    /// </summary>
    public const string Trial_Archer_2 = "Trial_Archer_2";
    public const string Trial_Archer_3 = "Trial_Archer_3";
    public const string Trial_Archer_4 = "Trial_Archer_4";
    public const string Trial_Archer_5 = "Trial_Archer_5";
    public const string Trial_Archer_6 = "Trial_Archer_6";
    public const string Trial_Archer_7 = "Trial_Archer_7";
    public const string Trial_Archer_8 = "Trial_Archer_8";
    public const string Trial_Archer_9 = "Trial_Archer_9";
    public const string Trial_Archer_10 = "Trial_Archer_10";
    #endregion
    #region 其他功能
    /// <summary>
    /// 免费头巾
    /// </summary>
    public const string Spin_withVedio = "Spin_withVedio";
    /// <summary>
    /// 免费续命
    /// </summary>
    public const string FreeAlive = "FreeAlive";
    /// <summary>
    /// 死亡倍数
    /// </summary>
    public const string DeathRewardMul = "DeathRewardMul";
    /// <summary>
    /// 每日5倍
    /// </summary>
    public const string DailyRewardMul = "DailyRewardMul";
    /// <summary>
    /// 氪成就
    /// </summary>
    public const string ArchivementFree = "ArchivementFree";
    #endregion
    #region 角色试用
    /// <summary>
    /// 三个角色
    /// </summary>
    public const string CharacterTrilTry = "CharacterTrilTry";
    /// <summary>
    /// 角色购买
    /// </summary>
    public const string CharacterBuy = "CharacterBuy";
    /// <summary>
    /// 跳转头巾
    /// </summary>
    public const string CharacterBuyItem = "CharacterBuyItem";
    /// <summary>
    /// 从头
    /// </summary>
    public const string NotificationBuyItem_1 = "NotificationBuyItem_1";
    /// <summary>
    /// 从肩膀
    /// </summary>
    public const string NotificationBuyItem_2 = "NotificationBuyItem_2";
    /// <summary>
    /// 从弓弦
    /// </summary>
    public const string NotificationBuyItem_3 = "NotificationBuyItem_3";
    /// <summary>
    /// 角色头巾购买
    /// </summary>
    public const string CharacterTrilItem = "CharacterTrilItem";
    #endregion
    /// <summary>
    /// Holds the pending reward between ClickType and CallBack. CallBack resets it to empty, which
    /// matches no case, so a second CallBack without a new ClickType grants nothing.
    /// </summary>
    public static string ClickString = string.Empty;
    /// <summary>
    /// 增加广告点击的时候游戏记录下当前点击按钮的次数
    /// </summary>
    ///  <param name="value">点击的广告</param>
    private void AddAdsTime(string value, int times = 1)
    {
        // The key is the reward constant itself, so each reward keeps its own count, and the count
        // survives restarts because it is saved right away.
        int currentTimes = PlayerPrefs.GetInt(value, 0);
        PlayerPrefs.SetInt(value, currentTimes+times);
        PlayerPrefs.Save();
        print(PlayerPrefs.GetInt(value,0));
    }
    /// <summary>
    /// 获取广告的点击次数
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public int GetADsTime(string value)
    {
        // Returns 0 for a key never written.
        return PlayerPrefs.GetInt(value, 0);
    }
    //设置
    public void SetADsTime(string value, int times = 0)
    {
        // Writes the count and saves at once, as AddAdsTime does.
        PlayerPrefs.SetInt(value, times);
        PlayerPrefs.Save();
    }
    public void ClickType(string value)
    {
        ClickString = value;
        // The show request is sent on every click, whatever the SDK type.
        SDKManager.GetInstance().AdShowRequest_Unity(3, 101, string.Empty);
        // When the SDK type is AD, CallBack is not run here, so this method grants no reward and
        // ClickString stays set.
        if (FindObjectOfType<SDKManager>().m_SDKType != SDKType.AD)
        {
            CallBack();
        }
        
    }
    public void CallBack()
    {
        switch (ClickString)
        {
            // Item_1 pays out on every watch; its count is only cleared, never raised.
            case Item_1:
                    SetADsTime(ClickString, 0);
                    FindObjectOfType<CallBackManager>().shopItemPackageController[0].clickedBuy();
                break;
            case Item_2:
                // Two-watch threshold: the first call raises the saved count from 0 to 1 and
                // grants nothing; the second raises it to 2, matches, resets it to 0 and triggers
                // the package at index 1.
                AddAdsTime(ClickString , 1);
                if (GetADsTime(ClickString) == 2)
                {
                    SetADsTime(ClickString, 0);
                    FindObjectOfType<CallBackManager>().shopItemPackageController[1].clickedBuy();
                }
                break;
            case Item_3:
                AddAdsTime(ClickString, 1);
                if (GetADsTime(ClickString) == 2)
                {
                    SetADsTime(ClickString, 0);
                    FindObjectOfType<CallBackManager>().shopItemPackageController[2].clickedBuy();
                }
                break;
            case Item_4:
                AddAdsTime(ClickString, 1);
                if (GetADsTime(ClickString) == 2)
                {
                    SetADsTime(ClickString, 0);
                    FindObjectOfType<CallBackManager>().shopItemPackageController[3].clickedBuy();
                }
                break;
            // Like Item_1, the smallest coin pack pays out on each watch.
            case Coins_3500:
                SetADsTime(ClickString, 0);
                FindObjectOfType<ShopCoinController>().TouchButton(FindObjectOfType<CallBackManager>().coinsTransform[0]);
                break;
            case Coins_11000:
                // Needs three watches; Coins_19000 below needs five, counted the same way.
                AddAdsTime(ClickString, 1);
                if (GetADsTime(ClickString) == 3)
                {
                    SetADsTime(ClickString, 0);
                    FindObjectOfType<ShopCoinController>().TouchButton(FindObjectOfType<CallBackManager>().coinsTransform[1]);
                }
                break;
            case Coins_19000:
                AddAdsTime(ClickString, 1);
                if (GetADsTime(ClickString) == 5)
                {
                    SetADsTime(ClickString, 0);
                    FindObjectOfType<ShopCoinController>().TouchButton(FindObjectOfType<CallBackManager>().coinsTransform[2]);
                }
                break;
            // Diamond packs count watches the same way as the coin packs, with thresholds of 2, 5
            // and 10.
            case Dio_200:
                AddAdsTime(ClickString, 1);
                if (GetADsTime(ClickString) == 2)
                {
                    SetADsTime(ClickString, 0);
                    FindObjectOfType<CallBackManager>().shopDiamondItemController[0].ButtonClick();
                }
                break;
            case Dio_500:
                AddAdsTime(ClickString, 1);
                if (GetADsTime(ClickString) == 5)
                {
                    SetADsTime(ClickString, 0);
                    FindObjectOfType<CallBackManager>().shopDiamondItemController[1].ButtonClick();
                }
                break;
            case Dio_1000:
                AddAdsTime(ClickString , 1);
                if (GetADsTime(ClickString) == 10)
                {
                    SetADsTime(ClickString, 0);
                    FindObjectOfType<CallBackManager>().shopDiamondItemController[2].ButtonClick();
                }
                break;
            case Trial_Archer_2:
                FindObjectOfType<CallBackManager>().weaponItemControllers[1].trialButtonClicked();
                break;
            case Trial_Archer_3:
                FindObjectOfType<CallBackManager>().weaponItemControllers[2].trialButtonClicked();
                break;
            case Trial_Archer_4:
                FindObjectOfType<CallBackManager>().weaponItemControllers[3].trialButtonClicked();
                break;
            case Trial_Archer_5:
                FindObjectOfType<CallBackManager>().weaponItemControllers[4].trialButtonClicked();
                break;
            case Trial_Archer_6:
                FindObjectOfType<CallBackManager>().weaponItemControllers[5].trialButtonClicked();
                break;
            case Trial_Archer_7:
                FindObjectOfType<CallBackManager>().weaponItemControllers[6].trialButtonClicked();
                break;
            case Trial_Archer_8:
                FindObjectOfType<CallBackManager>().weaponItemControllers[7].trialButtonClicked();
                break;
            case Trial_Archer_9:
                FindObjectOfType<CallBackManager>().weaponItemControllers[8].trialButtonClicked();
                break;
            case Trial_Archer_10:
                FindObjectOfType<CallBackManager>().weaponItemControllers[9].trialButtonClicked();
                break;
            // The remaining cases grant at once without counting. Each one looks its controller up
            // with FindObjectOfType, so that controller must be active in the current scene when
            // CallBack runs.
            case Spin_withVedio:
                FindObjectOfType<SpinRewardController>().videoSpin();
                break;
            case FreeAlive:
                FindObjectOfType<SaveMeMenuController>().buyComplete();
                break;
            case DeathRewardMul:
                FindObjectOfType<GameOverMenuController>().DuplicateCoin();
                break;
            case DailyRewardMul:
                FindObjectOfType<DailyRewardController>().CollectMulButton();
                break;
            case ArchivementFree:
                FindObjectOfType<OnlineGiftController>().FreeCollectButton();
                break;
            case CharacterTrilTry:
                FindObjectOfType<SelectCharacterController>().Try();
                break;
            case CharacterBuy:
                FindObjectOfType<SelectCharacterController>().BuyAds();
                break;
            case CharacterBuyItem:
                FindObjectOfType<BuyArmorNotificationController>().BuyVideoAds();
                break;
            case NotificationBuyItem_1:
                FindObjectOfType<FreeVideoBenefitController>().Button1Clicked();
                break;
            case NotificationBuyItem_2:
                FindObjectOfType<FreeVideoBenefitController>().Button2Clicked();
                break;
            case NotificationBuyItem_3:
                FindObjectOfType<FreeVideoBenefitController>().Button3Clicked();
                break;
            case CharacterTrilItem:
                FindObjectOfType<CharacterFreeTrialController>().ButtonClicked();
                break;
        }
        // Cleared after every branch, including a value that matched no case.
        ClickString = string.Empty;
    }
}

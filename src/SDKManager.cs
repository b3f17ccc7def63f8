/*
 * Bridges the game to ad and store functions in the current Android activity, calling its methods
 * by name through `AndroidJavaClass` and `AndroidJavaObject`. `Awake` registers the single live
 * instance and sets the static `Hide` flag whenever the SDK type is not `AD` or the platform is
 * not Android. Every bridge method checks `Hide` first and returns at once (or returns false) when
 * it is set, so the Java side is only reached on Android builds of the ad type. `Start` asks the
 * activity for its channel string, stores it in the static `type`, sets up that channel's ad slots
 * and schedules a banner. After that, `AdShowRequest_Unity` turns numeric request codes into
 * channel-specific show calls, and `Update` drives an optional repeating banner timer and
 * Escape-to-quit.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class SDKManager : MonoBehaviour {

    /// <summary>
    /// Assigned to the scene component in `Awake`; `GetInstance` only builds a new object when
    /// `Awake` has not run yet.
    /// </summary>
    private static SDKManager instance;
    [SerializeField]
    public SDKType m_SDKType;

    /// <summary>
    /// When false, `Update` returns before checking Escape, so the back key never triggers a quit.
    /// </summary>
    [SerializeField]
    private bool UpdateToQuit;

    /// <summary>
    /// Period in seconds between repeated banner requests; `m_time` below is the countdown that
    /// `UpdateShowBanner` decrements and refills from it.
    /// </summary>
    [SerializeField]
    private float UpdateShowBannerTime;
    [SerializeField]
    private float m_time;
    /// <summary>
    /// Enables the per-frame banner countdown in `Update`; when false the banner is only requested
    /// once, from `Start`.
    /// </summary>
    [SerializeField]
    private bool IsUpdateShowBanner;

    /// <summary>
    /// Static and only ever set to true in the shown code, so once any instance hides the bridge it
    /// stays hidden for every caller until the process ends.
    /// </summary>
    private static bool Hide;

    public SDKManager() {
    }

    /// <summary>
    /// Channel string returned by the activity in `Start`; `AdShowRequest_Unity` and `SwitchAdID`
    /// branch on it, and it stays null if `Start` returned early because `Hide` was set.
    /// </summary>
    public static string type;

   [SerializeField]
    private AD_Data Multiple_ADdata;

    [SerializeField]
    private AD_Data Multiple_ADdata2;

    public static SDKManager GetInstance() {
        if (instance == null)
            instance = new SDKManager();
        return instance;
    }

    private static Dictionary<string, int> io;

    /// <summary>
    /// Runs before `Start`, so `Hide` and `instance` are settled before any channel setup or bridge
    /// call.
    /// </summary>
    void Awake() {
        instance = this;
        // Fixes the object's name and keeps it alive across scene loads, so the same component
        // handles ad calls for the whole session.
        gameObject.name = "SDKManager";
        DontDestroyOnLoad(gameObject);
        // Either condition alone hides the bridge: a non-`AD` SDK type on Android, or any SDK type
        // off Android.
        if (m_SDKType != SDKType.AD)
        {
            Hide = true;
        }
        if (Application.platform != RuntimePlatform.Android)
        {
            Hide = true;
        }
        // Starts the first countdown at the full period, so the first timed banner comes one
        // period after load.
        m_time= UpdateShowBannerTime;
    }

    /// <summary>
    /// Banner countdown runs before the Escape check, so it keeps ticking even when `UpdateToQuit`
    /// is false.
    /// </summary>
    void Update()
    {
        if (IsUpdateShowBanner)
        {
            UpdateShowBanner();
        }  
        if (!UpdateToQuit)
            return;
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Quit_UnityByType();
        }
    }

    /// <summary>
    /// Does nothing when hidden; otherwise the channel decides which init calls run and with what
    /// slot ids.
    /// </summary>
    void Start() {

        if (Hide)
        {            
            return;
        }
        
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject mainActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            // Must be read before the branches below and before any `AdShowRequest_Unity` call,
            // since those compare against `type`; an unmatched channel string initializes nothing
            // and schedules no banner.
            type = GetChanel();
            if (type == "oppo")
            {

                // This channel gets a native banner and two multi-id native interstitials taken
                // from entries 0 and 1 of `Multiple_ADdata2.m_Data`, so that array needs at least
                // two entries or indexing throws.
                UInitNativeBanner("OPPO_BANNER_AD_ID", "3588", 0, 300);
                UInitReward("OPPO_REWARD_AD_ID", "3585", 101, 300);
                // Each call registers a whole array of ad ids under one param (1, then 2), which
                // `ShowinitInterstitialAd` later shows through `NATIVE_MUL` with that same param.
                UInitMultipleNativeInterstitialAd(Multiple_ADdata2.m_Data[0].ADID, Multiple_ADdata2.m_Data[0].OPENID, 1, 2);
                UInitMultipleNativeInterstitialAd(Multiple_ADdata2.m_Data[1].ADID, Multiple_ADdata2.m_Data[1].OPENID, 2, 2);

                // The banner request waits 1.5 seconds after init instead of running in the same
                // frame.
                StartCoroutine(ShowBanner(1.5f));
            }
            else if (type == "vivo")
            {
                // This channel registers a native interstitial under param 1 and a normal
                // interstitial under param 2; `SwitchAdID` picks between them by the same numbers.
                UInitBanner("VIVO_BANNER_AD_ID", "3756", 0, 300);
                UInitReward("VIVO_REWARD_AD_ID", "3753", 101, 300);
                UInitNativeInterstitialAd("VIVO_NATIVE_INTERSTITIAL_AD_ID", "3754", 1, 2);
                UInitInterstitialAd("VIVO_INTERSTITIAL_AD_ID", "3755", 2, 2);
                StartCoroutine(ShowBanner(1.5f));
            }
            else if (type == "233")
            {
                // The remaining channels share one layout (banner, reward 101, full-screen video
                // 1, interstitial 2) and differ only in the second id string.
                UInitBanner("mix_0", "3620", 0, 300);
                UInitReward("mix_101", "3615", 101, 300);
                UInitFullScreenVideo("mix_201", "3619", 1, 300);
                UInitInterstitialAd("mix_1", "3617", 2, 300);
                StartCoroutine(ShowBanner(1.5f));
            }
            else if (type == "瞬玩")
            {
                UInitBanner("mix_0", "3452", 0, 300);
                UInitReward("mix_101", "3447", 101, 300);
                UInitFullScreenVideo("mix_201", "3449", 1, 300);
                UInitInterstitialAd("mix_1", "3450", 2, 300);
                StartCoroutine(ShowBanner(1.5f));
            }
            else if (type == "易用汇")
            {
                UInitBanner("mix_0", "3471", 0, 300);
                UInitReward("mix_101", "3466", 101, 300);
                UInitFullScreenVideo("mix_201", "3468", 1, 300);
                UInitInterstitialAd("mix_1", "3469", 2, 300);
                StartCoroutine(ShowBanner(1.5f));
            }
            else if (type == "2345")
            {
                UInitBanner("mix_0", "3477", 0, 300);
                UInitReward("mix_101", "3472", 101, 300);
                UInitFullScreenVideo("mix_201", "3474", 1, 300);
                UInitInterstitialAd("mix_1", "3475", 2, 300);
                StartCoroutine(ShowBanner(1.5f));
            }
        }
    }

    public string GetChanel()
    {
        // Returns an empty string when hidden, which matches none of the channel branches in
        // `Start`.
        if (Hide)
        {
            return string.Empty;
        }
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject mainActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            // The channel comes from the activity's `UChannel` method, so the values compared in
            // `Start` depend on what that method returns.
            return mainActivity.Call<string>("UChannel");
        }
    }

    /// <summary>
    /// 判断插屏是否开启
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    public bool InterstitialAdHide(int param)
    {
        // Returns false when hidden, so callers get the same answer on non-Android builds and
        // non-`AD` builds.
        if (Hide)
        {
            return false;
        }
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject mainActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            return mainActivity.Call<bool>("isInterstitialAdHide", param);
        }
    }
    public bool InterstitialAdHide2(string adId, int param)
    {
        if (Hide)
        {
            return false;
        }
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject mainActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            // Unlike the single-argument version, a null activity gives false here instead of a
            // failed call.
            if (mainActivity == null) return false;
            return mainActivity.Call<bool>("isInterstitialAdHide2", adId, param);
        }
    }
    /// <summary>
    /// 判断原生插屏是否开启
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    public bool isNativeInterstitialAdHide(int param)
    {
        // Same hidden-default of false as the other query methods; the answer otherwise comes
        // straight from the activity.
        if (Hide) {
            return false;
        }
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject mainActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            return mainActivity.Call<bool>("isNativeInterstitialAdHide", param);
        }
    }
    public bool isNativeInterstitialAdHide2(string adId, int param)
    {
        if (Hide)
        {
            return false;
        }
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject mainActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            return mainActivity.Call<bool>("isNativeInterstitialAdHide2", adId, param);
        }
    }
    /// <summary>
    /// 判断视频是否开启
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    public bool isRewardHide(int param)
    {
        // With the bridge hidden this reports false for any param.
        if (Hide)
        {
            return false;
        }
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject mainActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            return mainActivity.Call<bool>("isRewardHide", param);
        }
    }


    /// <summary>
    /// 通用插屏广告
    /// </summary>
    /// <param name="adId"></param>
    /// <param name="openId"></param>
    /// <param name="param"></param>
    /// <param name="limit"></param>
    void UInitInterstitialAd(string adId, string openId, int param, int limit)
    {
        // Each init method passes the activity itself as the first argument, followed by the ad
        // id, the second id, the param the show calls later use, and the limit.
        if (Hide)
        {
            return;
        }
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject mainActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            mainActivity.Call("UInitInterstitialAd",mainActivity,adId, openId, param, limit);
        }
    }

    void UInitInterstitialAd2(string adId, string openId, int param, int limit)
    {
        if (Hide)
        {
            return;
        }
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject mainActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            mainActivity.Call("UInitInterstitialAd2", mainActivity, adId, openId, param, limit);
        }
    }
    /// <summary>
    /// 原生插屏广告
    /// </summary>
    /// <param name="adId"></param>
    /// <param name="openId"></param>
    /// <param name="param"></param>
    /// <param name="limit"></param>
    void UInitNativeInterstitialAd(string adId, string openId, int param, int limit)
    {
        if (Hide)
        {
            return;
        }
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject mainActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            mainActivity.Call("UInitNativeInterstitialAd", mainActivity, adId, openId, param, limit);
        }
    }

    void UInitNativeInterstitialAd2(string adId, string openId, int param, int limit)
    {
        if (Hide)
        {
            return;
        }
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject mainActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            mainActivity.Call("UInitNativeInterstitialAd2", mainActivity, adId, openId, param, limit);
        }
    }


    /// <summary>
    /// The `string[]` is handed to the Java call as an array, letting one param stand for several
    /// ad ids.
    /// </summary>
    void UInitMultipleNativeInterstitialAd(string[] adId, string openId, int param, int limit)
    {
        if (Hide)
        {
            return;
        }
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject mainActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            mainActivity.Call("UInitMultipleNativeInterstitialAd", mainActivity, adId, openId, param, limit);
        }
    }

    /// <summary>
    /// Only the ad id is passed here; the activity is not sent as an argument, unlike the init
    /// methods.
    /// </summary>
    void initInterstitialAd2_Over(string adId )
    {
        if (Hide)
        {
            return;
        }
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject mainActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            mainActivity.Call("initInterstitialAd2_Over", adId);
        }
    }
    /// <summary>
    /// 全屏视频广告
    /// </summary>
    /// adId 广告位ID
    void UInitFullScreenVideo(string adId,string openId,int param,int limit)
    {
        // Registered under param 1 in the shared channel layout; `AdShowRequest_Unity` shows it
        // with request code 4.
        if (Hide)
        {
            return;
        }
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject mainActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            mainActivity.Call("UInitFullScreenVideo", mainActivity, adId, openId, param, limit);
        }
    }

    /// <summary>
    /// 插入视频入口
    /// </summary>
    /// <param name="adId"></param>
    void UInitReward(string adId, string openId, int param, int limit)
    {
        // Every channel in `Start` registers the reward slot under 101, and `AdShowRequest_Unity`
        // code 3 shows it by the `ID` it receives.
        if (Hide)
        {
            return;
        }
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject mainActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            mainActivity.Call("UInitReward", mainActivity, adId, openId, param, limit);
        }
    }


    /// <summary>
    /// 应用启动，初始化横幅
    /// </summary>
    /// <param name="adId"></param>
    /// <param name="openId"></param>
    /// <param name="gravity"></param>
    /// <param name="limit"></param>
    void UInitBanner(string adId, string openId, int gravity, int limit)
    {
        // The third argument is passed as gravity; `Start` always gives 0.
        if (Hide) {
            return;
        }
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject mainActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            mainActivity.Call("UInitBanner", mainActivity, adId, openId, gravity, limit);
        }
    }

    void UInitNativeTempletBanner(string adId, string openId, int gravity, int limit)
    {
        if (Hide)
        {
            return;
        }
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject mainActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            mainActivity.Call("UInitNativeTempletBanner", mainActivity, adId, openId, gravity, limit);
        }
    }

    /// <summary>
    /// Used by the channel whose banner request `AdShowRequest_Unity` routes to `BANNER_NATIVE`.
    /// </summary>
    void UInitNativeBanner(string adId, string openId, int gravity, int limit)
    {
        if (Hide)
        {
            return;
        }
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject mainActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            mainActivity.Call("UInitNativeBanner", mainActivity, adId, openId, gravity, limit);
        }
    }

    /// <summary>
    /// 跳转到应用市场
    /// </summary>
    public void UJump2Market()
    {
        // Returns silently both when hidden and when there is no current activity.
        if (Hide)
        {
            return;
        }
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject mainActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            if (mainActivity == null) { return; }
            mainActivity.Call("UJump2Market");
        }
    }
    /// <summary>
    /// 推广
    /// </summary>
    public void UPopularize()
    {
        if (Hide)
        {
            return;
        }
        // Same guard pattern as `UJump2Market`: no call is made when hidden or when no activity is
        // available.
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject mainActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            if (mainActivity == null) { return; }
            mainActivity.Call("UPopularize");
        }
    }

        /// <summary>
        /// Single dispatch point that maps an `ADType` to one activity show method; only the `_2`
        /// variants forward `ADID`, the banner cases send no arguments.
        /// </summary>
        void ShowinitInterstitialAd(ADType AD_TYPE, int Parm, string ADID = "")
        {
            if (Hide)
            {
                return;
            }
            using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject mainActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                if (mainActivity == null) { return; }

                // Unlisted enum values fall to the default case and call nothing.
                switch (AD_TYPE)
                {
                    case ADType.NORMAL_1:
                        mainActivity.Call("UShowInterstitialAd", Parm);
                        break;
                    case ADType.NORMAL_2:
                        mainActivity.Call("UShowInterstitialAd2", ADID, Parm);
                        break;
                    case ADType.NATIVE_1:
                        mainActivity.Call("UShowNativeInterstitialAd", Parm);
                        break;
                    case ADType.NATIVE_2:
                        mainActivity.Call("UShowNativeInterstitialAd2", ADID, Parm);
                        break;
                    case ADType.NATIVE_MUL:
                        mainActivity.Call("UShowMultipleNativeInterstitialAd", Parm);
                        break;
                    case ADType.BANNER:
                        mainActivity.Call("UShowBanner");
                        break;
                    case ADType.BANNER_NATIVE:
                        mainActivity.Call("UShowNativeBanner");
                        break;
                    case ADType.BANNER_TEMPLET:
                        mainActivity.Call("UShowNativeTempletBanner");
                        break;
                    default:
                        break;
                }
            }
        }
        
        /// <summary>
        /// Request codes: 1 banner, 2 interstitial via `SwitchAdID`, 3 reward, 4 full-screen video;
        /// any other code is only logged.
        /// </summary>
        public void AdShowRequest_Unity(ushort Type, int ID = 0, string AD_ID = "")
        {
        print("AdShowRequest_Unity");
        if (Hide)
            {
                return;
            }

            using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject mainActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                if (mainActivity == null) { return; }
                // These two channels register no full-screen video, so code 4 becomes an
                // interstitial. For example, Type 4 with ID 1 on the channel that registered a
                // native interstitial goes through `SwitchAdID(1)` to `NATIVE_1` and calls
                // `UShowNativeInterstitialAd(1)`.
                if (type == "oppo" || type == "vivo")
                {
                    if (Type == 4)
                    {
                        Type = 2;
                    }
                }
                // The banner type must match what `Start` registered for the channel: the native
                // banner for the one channel that uses it, the plain banner for the others.
                if (Type == 1)
                {
                    if (type == "oppo")
                    {
                        ShowinitInterstitialAd(ADType.BANNER_NATIVE, 0, string.Empty);
                    }
                    else ShowinitInterstitialAd(ADType.BANNER, 0, string.Empty);
                }
                else if (Type == 2)
                {
                    
                    // `AD_ID` is passed along but `SwitchAdID` sends `string.Empty` in every
                    // branch, so it only appears in the log.
                    SwitchAdID(ID, AD_ID);
                }
                else if (Type == 3)
                {
                    // `ID` is used directly as the reward param, so callers must pass the param
                    // registered in `Start` (101).
                    mainActivity.Call("UShowReward", ID);
                }
                else if (Type == 4)
                {
                    mainActivity.Call("UShowFullScreenVideo", ID);
                }
                else print("=========>>>>>>AdTypeUnknown" + Type);
            }
        }

        /// <summary>
        /// Chooses the interstitial kind by channel: all ids go to the multi-id native slot for one
        /// channel, ID 1 goes to the native slot for another, and anything else uses the normal
        /// slot.
        /// </summary>
        private void SwitchAdID(int ID, string AD_ID = "")
        {
        print("SwitchAdID_ID=" + ID + "_ADID=" + AD_ID);
        if (Hide)
            {
                return;
            }

            if (type == "oppo")
            {
                ShowinitInterstitialAd(ADType.NATIVE_MUL, ID, string.Empty);
            }
            else if (type == "vivo")
            {
                // Matches the init in `Start`, where param 1 is native and param 2 is normal. ID 2
                // gives `UShowInterstitialAd(2)`; an ID with no registered slot is still sent as a
                // normal interstitial.
                if(ID==1)
                    ShowinitInterstitialAd(ADType.NATIVE_1, ID, string.Empty);
                else ShowinitInterstitialAd(ADType.NORMAL_1, ID, string.Empty);
            }
            else
            {
                // Covers the shared-layout channels and any unmatched channel, whose interstitial
                // was registered under param 2.
                ShowinitInterstitialAd(ADType.NORMAL_1, ID, string.Empty);
            }
        }


    void showToast(string msg)
    {
        if (Hide)
        {
            return;
        }
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject mainActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            // A missing activity makes the toast a silent no-op.
            if (mainActivity == null) { return; }
            mainActivity.Call("showToast", msg);
        }
    }

    /// <summary>
    /// Started from `Start` with 1.5 seconds; the delayed call reaches `AdShowRequest_Unity` with
    /// code 1, which is itself ignored when hidden.
    /// </summary>
    public IEnumerator ShowBanner(float time =1.5f)
    {
        yield return new WaitForSeconds(time);
        AdShowRequest_Unity(1);
    }

    public void UpdateShowBanner() {
        
        // Counts down by real frame time. With a period of 30, the banner is requested in the
        // first frame where the summed deltas reach 30 seconds, then the countdown restarts at a
        // full 30, dropping any overshoot.
        m_time -= Time.deltaTime;
        if (m_time <= 0f)
        {
            AdShowRequest_Unity(1);
            m_time = UpdateShowBannerTime;
        }
    }

    void OnApplicationPause(bool focus) {
        if (focus)
        {
        }
    }

    /// <summary>
    ///退出
    /// </summary>
    public void Quit_Unity()
    {
        // Checks the platform rather than `Hide`, so the quit is handed to the activity on any
        // Android build, even when the SDK type is not `AD`.
        print("SDKQuit");
        // Off Android there is no activity to hand the quit to.
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject mainActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            if (mainActivity== null) { return;}
            // The activity receives itself as the argument, as in the init methods.
            mainActivity.Call("UQuitGame", mainActivity);
        }
    }

    public void Quit_UnityByType()
    {    
        // The `CHANNEL` type quits through Unity directly; every other type goes through the
        // activity's quit path.
        if(m_SDKType == SDKType.CHANNEL)
        {
            Application.Quit();
        }
        else Quit_Unity();
    }

    void onAdReady(object obj)
    {
    }

    void onAdClose(object obj)
    {
    }

    void onAdShow(object obj)
    {

    }


    void onAdFailed(object obj)
    {

    }

    void onAdClick(object obj)
    {
        // Called with the click payload; a non-string payload becomes null in the `as` cast and
        // falls to the default case.
        print("onAdClick===" + obj);
        if (obj == null) {
            return;
        }

        switch (obj as string)
        {
            // "101" is the same value every channel passes as the reward param in `Start`, and a
            // click with it calls `CallBack` on the first `AdsManager` found in the scene.
            case "101":
                FindObjectOfType<AdsManager>().CallBack();
                break;
            default: break;
        }
    }

    void onShowMsg(object obj)
    {
        // Expects a message of exactly two parts separated by an underscore.
        print("onShowMsg===" + obj);
        if (obj == null) {
            return;
        }
        string message = obj as string;
        string[] parts = message.Split('_');
        // Messages like "3_1_x" or "3" are dropped here, and so is "3_0" at the next check, since
        // only a second part of "1" gets through.
        if (parts.Length != 2) {
            return;
        }
        if (parts[1] != "1") {
            return;
        }
        // The first part is matched against "1" through "10", and every case, matched or not, only
        // breaks.
        switch (parts[0])
        {
            case "1": break;
            case "2": break;
            case "3": break;
            case "4": break;
            case "5": break;
            case "6": break;
            case "7": break;
            case "8": break;
            case "9": break;
            case "10": break;
            default: break;
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ShowAds : MonoBehaviour {
    public Queue<Action> ExecuteOnMainThread = new Queue<Action>();

    private static ShowAds mInstance;

    public bool isremoveads;

    private bool isbannerloaded;

    private bool rewardBasedEventHandlersSet;

    public void settimeshowad(float time) {
        timecallshowinter = time;
    }

    public static ShowAds Instance {
        get {
            if(mInstance == null) {
                mInstance = FindObjectOfType<ShowAds>();
            }
            return mInstance;
        }
    }

    void Awake() {
        if(!!mInstance && mInstance != this) {
            Destroy(gameObject);
        }
        else {
            mInstance = this;
            isremoveads = PlayerPrefs.GetInt("RemoveAds", 0) == 1;

            DontDestroyOnLoad(this.gameObject);
            timecallshowinter = Time.time;
        }
    }

    #region "-------- Common ----------"

    #region "Event app"

#if UNITY_IPHONE || UNITY_XCODE
    void OnApplicationPause (bool isPaused)
    {
		
    }
#else
    void OnApplicationPause(bool isPaused) {


    }
#endif

    private void OnInitComplete() {

    }

    void OnHideUnity(bool isGameShown) {
        Debug.Log("OnHideUnity");
    }
    #endregion "End event app"

    #endregion

    #region "-------- Admod -------------"

    public void SetAdmobGoogle() {


        string appID = "ca-app-pub-0000000000000000~0000000000";

        RequestInterstitialAdmob();
        RequestRewardVideoAdsAdmob();
        RequestBanner();

    }



    #endregion

    #region "-------- IronSource -------------"

    public void setupIronc() {


        Debug.Log("unity-script: IronSource.Agent.validateIntegration");

        Debug.Log("unity-script: unity version" + IronSource.unityVersion());
        Debug.Log("unity-script: IronSource.Agent.init");
        RequestInterstitialIronc();
    }




    #endregion

    void Start() {
        SetAdmobGoogle();
        setupIronc();
    }

    void Update() {
        while(ExecuteOnMainThread.Count > 0) {
            ExecuteOnMainThread.Dequeue().Invoke();
        }

    }
    #region "-------- Banner ----------"

    void RequestBanner() {
        if(isremoveads)
            return;
    }



    #endregion

    #region "-------- Interstitial ----------"
    /// <summary>
    /// Request an interstitial ad 
    /// </summary>
    public void RequestInterstitialIronc() {
        if(isremoveads)
            return;

        IronSource.Agent.loadInterstitial();
    }

    public void RequestInterstitialAdmob() {
        if(isremoveads)
            return;
    }

    float timecallshowinter;

    public void RequestRewardVideoAdsAdmob() {
    }

    public void hideBanner() {
        if(isremoveads)
            return;
    }

    public void showBanner() {
        if(isremoveads)
            return;
    }
    #endregion
    #region "Event Admod video"

    private void HandleAdOpeningVideoRewarded(object sender, EventArgs e) {
        Debug.Log("HandleAdOpeningVideoRewarded");
    }

    private void HandleAdStartedVideoRewarded(object sender, EventArgs e) {
        Debug.Log("HandleAdStartedVideoRewarded");
    }

    private void HandleAdLoadedVideoRewarded(object sender, EventArgs e) {
        Debug.Log("HandleAdLoadedVideoRewarded");
    }

    private void HandleAdLeavingApplicationVideoRewarded(object sender, EventArgs e) {
        Debug.Log("HandleAdLeavingApplicationVideoRewarded");
    }

    private void HandleAdCloseVideoRewarded(object sender, EventArgs e) {
        Debug.Log("HandleAdCloseVideoRewarded");
    }

    private void HandleRewardBasedVideoRewarded() {
        Debug.Log("HandleRewardBasedVideoRewarded");
        timecallshowinter = Time.time;
        ExecuteOnMainThread.Enqueue(() => {

            if(onFinish != null) {
                onFinish(true);
            }
            else if(onSuccessEvent != null) {
                onSuccessEvent.Invoke();
            }
        });

    }

    void RewardedVideoAdOpenedEvent() {
        try {
            Dictionary<string, string> eventValues = new Dictionary<string, string>();
            eventValues.Add("af_content_id", "1");
            eventValues.Add("af_content_type", "category_rewardedvideo");
            eventValues.Add("af_currency", "USD");
            eventValues.Add("af_quantity", "1");

            AppsFlyer.trackRichEvent("ad_watched_monetized_admob", eventValues);
            AppsFlyer.trackRichEvent("ad_watched_monetized_vungle", eventValues);
            AppsFlyer.trackRichEvent("ad_watched_monetized_unityads", eventValues);
            AppsFlyer.trackRichEvent("ad_watched_monetized_fan", eventValues);
            AppsFlyer.trackRichEvent("ad_watched_monetized_applovin", eventValues);
        }
        catch(Exception) {


        }
    }
    void RewardedVideoAdClosedEvent() {

    }

    void RewardedVideoAvailabilityChangedEvent(bool available) {

    }

    void RewardedVideoAdStartedEvent() {

    }

    void RewardedVideoAdEndedEvent() {

    }

    void RewardedVideoAdRewardedEvent(IronSourcePlacement placement) {
        timecallshowinter = Time.time;
        ExecuteOnMainThread.Enqueue(() => {

            if(onFinish != null) {
                onFinish(true);
            }
            else if(onSuccessEvent != null) {
                onSuccessEvent.Invoke();
            }
        });

    }

    void RewardedVideoAdShowFailedEvent(IronSourceError error) {
        ExecuteOnMainThread.Enqueue(() => {
            if(onFailedEvent != null) {
                onFailedEvent.Invoke();
            }
        });
    }

    #endregion
    System.Action<bool> onFinish;
    UnityEvent onSuccessEvent, onFailedEvent;

    public void ShowAd(System.Action onStart, System.Action<bool> onFinish) {
        print("Vedio Is Finish");
        onFinish(true);
    }

    public void ShowAd(UnityEvent onSuccessEvent, UnityEvent onFailedEvent) {

        this.onFinish = null;
        this.onSuccessEvent = onSuccessEvent;
        this.onFailedEvent = onFailedEvent;
        try {
            Dictionary<string, string> eventValues = new Dictionary<string, string>();
            eventValues.Add("af_content_id", "1");
            eventValues.Add("af_content_type", "category_rewardedvideo");
            eventValues.Add("af_currency", "USD");
            eventValues.Add("af_quantity", "1");

            AppsFlyer.trackRichEvent("ad_watched_monetized_admob", eventValues);
            AppsFlyer.trackRichEvent("ad_watched_monetized_vungle", eventValues);
            AppsFlyer.trackRichEvent("ad_watched_monetized_unityads", eventValues);
            AppsFlyer.trackRichEvent("ad_watched_monetized_fan", eventValues);
            AppsFlyer.trackRichEvent("ad_watched_monetized_applovin", eventValues);
        }
        catch(Exception) {


        }


    }
    public void ShowInterstitial() {
        if(isremoveads)
            return;


        if(timecallshowinter >= 0 && Time.time - timecallshowinter < GlobalVariable.timerad) {
            return;
        }
        timecallshowinter = Time.time;

        RequestInterstitialAdmob();


        try {
            Dictionary<string, string> eventValues = new Dictionary<string, string>();
            eventValues.Add("af_content_id", "2");
            eventValues.Add("af_content_type", "category_interstitial");
            eventValues.Add("af_currency", "USD");
            eventValues.Add("af_quantity", "1");

            AppsFlyer.trackRichEvent("ad_watched_monetized_admob", eventValues);
            AppsFlyer.trackRichEvent("ad_watched_monetized_vungle", eventValues);
            AppsFlyer.trackRichEvent("ad_watched_monetized_unityads", eventValues);
            AppsFlyer.trackRichEvent("ad_watched_monetized_fan", eventValues);
            AppsFlyer.trackRichEvent("ad_watched_monetized_applovin", eventValues);
        }
        catch(Exception) {


        }
    }

    #region "Event Interstitial"
    public void HandleInterstitialLoaded(object sender, EventArgs args) {
        Debug.Log("HandleInterstitialLoaded event received.");
    }
    #endregion

    #region "Event hanlde banner"

    public void HandleAdLoaded(object sender, EventArgs args) {
        if(GlobalFunction.returnBannerVisibility != null) {
            GlobalFunction.returnBannerVisibility(true);

        }
        isbannerloaded = true;

        print(

            "HandleAdLoaded event received.");

    }


    #endregion

}

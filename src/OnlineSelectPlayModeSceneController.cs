/*
 * Runs the online mode selection scene. Awake turns the initialize view on before any Start runs.
 * Start restores normal time and shows at most one popup, checked in priority order: VIP chest,
 * chest, daily reward, spin, then a general notification. After either chest, the daily reward is
 * offered. Back closes an open bet view first, otherwise it logs out and returns to the start
 * menu.
 */
using UnityEngine;
using DG.Tweening;

public class OnlineSelectPlayModeSceneController : MonoBehaviour
{
    public OnlineInitializeUIController initializeView;
    public OnlineSelectBetController betController;

    private void Awake()
    {
        initializeView.gameObject.SetActive(true);
    }

    // Start is called before the first frame update
    void Start()
    {
        // stopTime on the survival game over screen can leave timeScale at 0, and this resets it.
        Time.timeScale = 1;

        // Handed to both chest popups; it shows the daily reward only if one is available when it
        // runs.
        System.Action showDailyReward = null;
        showDailyReward = () =>
        {
            if (DailyRewardController.isAvailable())
            {
                DailyRewardController.ShowDailyReward();
            }
        };
        if (VIPMemberPref.isAvailableVIPChestToday())
        {
            VIPMemberPref.OpenVIPChestToday(showDailyReward);
        }
        else if(OpenChestPopupController.IsAvailable())
        {
            OpenChestPopupController.OpenChest(showDailyReward);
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
            // The general notification needs more than 30 seconds of unscaled time since the last
            // one: last shown at 100 s and now 125 s gives 25, so nothing shows.
            float displayTimeDiff = Time.unscaledTime - StartSceneController.lastNotificationTime;
            if (displayTimeDiff > 30f)
            {
                StartScreenNotificationController.ShowNotification(false);
                StartSceneController.lastNotificationTime = Time.unscaledTime;
            }
        }
        BackgroundAudioController.i.EnableSound(true);
    }

    public void backButton()
    {
        // While the bet view is open, Back only returns to mode selection and stays in the scene.
        if (betController.gameObject.activeInHierarchy)
        {
            betController.backButton();
            return;
        }

        OnlineCommunicateLoginController.i.LogOut();
        SceneManager.startMenu();
    }

    public void Reconnect()
    {
        OnlineInitializeUIController.ForceInitialize = true;
        OnlineCommunicateLoginController.i.LogOut();
        OnlineSceneManager.loadSelectMode();
    }
}

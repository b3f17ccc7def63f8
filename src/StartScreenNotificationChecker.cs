using UnityEngine;

/// <summary>
/// Shows the start-screen notice at most once per 30 s of unscaled time. It shares
/// StartSceneController.lastNotificationTime, so both scripts use the same throttle.
/// </summary>
public class StartScreenNotificationChecker : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        float sinceLastNotice = Time.unscaledTime - StartSceneController.lastNotificationTime;
        if (sinceLastNotice > 30f)
        {
            StartScreenNotificationController.ShowNotification();
            StartSceneController.lastNotificationTime = Time.unscaledTime;
        }
    }
}

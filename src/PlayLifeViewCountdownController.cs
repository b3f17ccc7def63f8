/*
 * Drives a text countdown to the next regenerated life. UpdateTime hides it at full lives and
 * otherwise tweens the seconds down to zero. On finish it calls itself and refreshes every life
 * view, so the chain runs until lives are full.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayLifeViewCountdownController : MonoBehaviour
{
    public Text timeCount;
    public PlayLifeViewController Controller;
    public UnityEngine.Events.UnityEvent TimeCountShow = new UnityEngine.Events.UnityEvent();
    public UnityEngine.Events.UnityEvent TimeCountHide = new UnityEngine.Events.UnityEvent();
    TweenAction countdownAction;

    void Start()
    {
    }

    public void UpdateTime()
    {
        if (countdownAction != null)
            Destroy(countdownAction);
        int key = PlayLifePref.GetFullKey();
        if (key >= PlayLifePref.maximumLife)
        {
            TimeCountHide.Invoke();
            return;
        }
        else
        {
            TimeCountShow.Invoke();
        }
        double lives = PlayLifePref.getLifeDouble();
        // Time left is the missing fraction of one life: 2.5 lives gives 0.5 × 300 = 150 s.
        float extra = 1 - (float)(lives % 1);
        float fullCountdown = extra * PlayLifePref.lifeFillTime;
        // Runs regardless of timeScale, and the text is written only when the formatted value
        // changes.
        countdownAction = TweenAction.addTweenAction(gameObject, (value) =>
        {
            string text = secondsToString(value);
            if (!timeCount.text.Equals(text))
                timeCount.text = text;
        }, new Vector2(fullCountdown, 0), fullCountdown, null).ignoreTimeScale(true);
        countdownAction.onFinish = () =>
        {
            UpdateTime();
            PlayLifeViewController.UpdateUIAll();
        };
    }

    public static string secondsToString(float time)
    {
        System.TimeSpan t = System.TimeSpan.FromSeconds(time);
        // Shows minutes and seconds, so 300 s reads 05:00.
        return string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
    }
}

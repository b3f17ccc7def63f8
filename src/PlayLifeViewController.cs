/*
 * Shows the life count as coloured "n/5" text in every listed Text and refreshes the linked
 * countdown. Awake and OnEnable apply the current count directly. UpdateUI animates from the last
 * shown value, and the static UpdateUIAll does so for every instance in the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayLifeViewController : MonoBehaviour
{
    public PlayLifeViewCountdownController countdown;
    public Text[] Texts;
    int LastValue;
    TweenAction action;

    void Awake()
    {
        applyView(PlayLifePref.GetFullKey());
        countdown.UpdateTime();
    }

    void OnEnable()
    {
        if(action != null)
        {
            Destroy(action);
        }
        applyView(PlayLifePref.GetFullKey());
        countdown.UpdateTime();
    }

    public void UpdateUI(float delay = 0f, float duration = 0.6f)
    {
        // Only one tween runs at a time, so any older one is destroyed first.
        if(action != null)
        {
            Destroy(action);
        }
        int from = LastValue;
        int to = PlayLifePref.GetFullKey();
        // Counts up over duration only when lives rise; a drop jumps at once because duration is
        // 0.
        action = TweenAction.addTweenAction(gameObject, (value) => applyView(Mathf.RoundToInt(value)), new Vector2(from, to), from < to ? duration : 0, null);
        action.onFinish += () => { };
        countdown.UpdateTime();
    }

    string keyToString(int key)
    {
        if (key >= PlayLifePref.maximumLife)
        {
            return "<color=\"#FDDF00\">" + key + "/5</color>";
        }
        return "<color=\"#FDDF00\">" + (key < 10000 ? key.ToString() : string.Format("{0:N0}", key)) + "</color>/5";
    }

    void applyView(int key)
    {
        LastValue = key;
        foreach(Text text in Texts)
        {
            text.text = keyToString(key);
        }
    }

    public void ButtonClicked()
    {
        // With no lives left a press opens the not-enough popup.
        if (PlayLifePref.GetFullKey() == 0)
        {
            NotEnoughKeyPopupController.ShowPopup();
        }
    }

    public static void UpdateUIAll(float delay = 0f, float duration = 0.6f)
    {
        foreach (var view in FindObjectsOfType<PlayLifeViewController>())
        {
            view.UpdateUI(delay, duration);
        }
    }

}

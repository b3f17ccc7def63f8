using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the number shown by the Text on its GameObject up or down to a new value, on real time
/// so it also runs while the game is paused.
/// </summary>
public class TextValueCountTo : MonoBehaviour
{
    TweenAction count;

    /// <summary>
    /// After delay seconds, counts from the number shown to target over duration seconds. A new
    /// call replaces a count still running.
    /// </summary>
    public void newValueTo(long target, float duration, float delay)
    {
        StopAllCoroutines();
        if (count != null)
        {
            Destroy(count);
        }
        Text text = GetComponent<Text>();
        StartCoroutine(UniGOFunc.delayCoroutineRealtime(() =>
        {
            long from;
            long.TryParse(text.text, out from);
            count = TweenAction.addTweenAction(gameObject, (value) =>
            {
                text.text = (from + (long)System.Math.Round((target - from) * (double)value)).ToString();
            }, new Vector2(0, 1), duration).ignoreTimeScale(true);
        }, delay));
    }
}

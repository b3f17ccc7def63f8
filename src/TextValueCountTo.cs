using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the number shown by the Text on its GameObject up or down to a new value, on real time
/// so it also runs while the game is paused.
/// </summary>
public class TextValueCountTo : MonoBehaviour
{
    /// <summary>
    /// After delay seconds, counts from the number shown to target over duration seconds. A new
    /// call replaces a count still running.
    /// </summary>
    public void newValueTo(long target, float duration, float delay)
    {
        StopAllCoroutines();
        StartCoroutine(countTo(GetComponent<Text>(), target, duration, delay));
    }

    IEnumerator countTo(Text text, long target, float duration, float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        long from;
        long.TryParse(text.text, out from);
        for (float time = 0; time < duration; time += Time.unscaledDeltaTime)
        {
            text.text = (from + (long)System.Math.Round((target - from) * (double)(time / duration))).ToString();
            yield return null;
        }
        text.text = target.ToString();
    }
}

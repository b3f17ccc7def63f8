using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The match clock: counts up from resetTime's latency and shows mm:ss (as CountdownController)
/// until stopCount. currentTime stays NaN until the clock is started.
/// </summary>
public class CountupController : MonoBehaviour
{
    public Text text;

    [System.NonSerialized]
    public float currentTime = float.NaN;

    bool stop;

    void Start()
    {
        if (text == null)
        {
            text = GetComponent<Text>();
        }
    }

    void Update()
    {
        if (stop || float.IsNaN(currentTime))
        {
            return;
        }
        currentTime += Time.deltaTime;
        text.text = CountdownController.secondsToString(currentTime);
    }

    /// <summary>
    /// Starts the clock at latency seconds, the time the match already ran on the server.
    /// </summary>
    public void resetTime(float latency = 0)
    {
        stop = false;
        currentTime = latency;
    }

    public void stopCount()
    {
        stop = true;
    }
}

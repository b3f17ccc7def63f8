/*
 * Runs a countdown on a label. currentTime starts at duration unless resetTime set it earlier;
 * Update subtracts scaled or unscaled frame time, and at zero onCountFinish fires and the
 * component removes itself. A self-restarting coroutine redraws the label every 0.2 real seconds
 * while the countdown is not stopped. Setting stop freezes both the count and the redraw.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountdownController : MonoBehaviour
{
    public float duration;
    public Text text;

    public bool useTimeScale = true;
    public UnityEngine.Events.UnityEvent onCountFinish = new UnityEngine.Events.UnityEvent();

    /// <summary>
    /// NaN means "not set yet", so a value set by resetTime before Start is kept.
    /// </summary>
    private float currentTime = float.NaN;
    [System.NonSerialized] // this variable cannot show on Inspector
    public bool stop = false;

    /// <summary>
    /// The first two Update calls are skipped, which delays the count by two frames.
    /// </summary>
    private int jumpFrame = 2;

    void Awake() {

    }

    void Start() {
        if (text == null) {
            text = GetComponent<Text>();
        }
        StartCoroutine(updateTime(0));

        if (float.IsNaN(currentTime)) {
            currentTime = duration;
        }
        text.text = secondsToString(currentTime);
    }

    System.Collections.IEnumerator updateTime(float delay) {
        yield return new WaitForSecondsRealtime(delay);
        if (!stop) {
            text.text = secondsToString(currentTime);
        }
        // Each run starts the next one, so the redraw continues until the component is disabled or
        // destroyed.
        StartCoroutine(updateTime(0.2f));
    }

    void Update() {
        if (jumpFrame > 0) {
            jumpFrame--;
            return;
        }
        if (stop) {
            return;
        }
        currentTime -= useTimeScale ? Time.deltaTime : Time.unscaledDeltaTime;
        if (currentTime <= 0) {
            onCountFinish.Invoke();
            // Removes only this component; the Text stays on screen.
            Destroy(this);
        }
    }

    public static string secondsToString(float time) {
        System.TimeSpan t = System.TimeSpan.FromSeconds(time);
        string answer = string.Empty;
        // Hours include whole days, so 90000 seconds shows as "25:00:00" and 86400 as "24:00:00";
        // below an hour it shows "mm:ss".
        if (t.Days != 0 || t.Hours != 0) {
            answer = string.Format("{0:D2}:{1:D2}:{2:D2}", t.Days * 24 + t.Hours, t.Minutes, t.Seconds);
        } else {
            answer = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
        }
        return answer;
    }

    /// <summary>
    /// latency subtracts time already spent, so a duration of 60 with a latency of 2.5 restarts the
    /// count at 57.5.
    /// </summary>
    public void resetTime(float latency = 0) {
        currentTime = duration - latency;
    }
	
	/// <summary>
	/// Public wrapper around UnityEngine.Object.Destroy; the Destroy(this) call in Update resolves
	/// to this method.
	/// </summary>
	public void Destroy(UnityEngine.Object obj) {
		UnityEngine.Object.Destroy(obj);
	}
}

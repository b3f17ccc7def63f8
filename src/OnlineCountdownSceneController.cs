using UnityEngine;

/// <summary>
/// The countdown match's scene: the survival match's objects play it, and the server ends it when the
/// match's length has run; archers report the items they use through its link.
/// </summary>
public class OnlineCountdownSceneController : MonoBehaviour
{
    public static OnlineCountdownSceneController instance;

    public OnlineSurvivalCommunicate serverCommunicate;
    /// <summary>
    /// Shows the time left; kept inactive until the match starts.
    /// </summary>
    public CountdownController clock;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The clock starts with the match clock, after the intro, on the length the server's start gave.
    /// </summary>
    void Start()
    {
        OnlineSurvivalSceneController.instance.startMatch.onStartCompleted.AddListener(() =>
        {
            clock.duration = serverCommunicate.startInformation.duration;
            clock.resetTime(serverCommunicate.startInformation.latency);
            clock.gameObject.SetActive(true);
        });
    }
}

using UnityEngine;

/// <summary>
/// The "Loading" scene: a practice fight runs while the server looks for an opponent; once paired,
/// the fight stops and the match scene of the chosen mode loads.
/// </summary>
public class OnlineLoadingSceneController : MonoBehaviour
{
    public static OnlineLoadingSceneController instance;
    /// <summary>
    /// While false the scene's computer archers hold their fire.
    /// </summary>
    public static bool playing;

    void Start()
    {
        instance = this;
        playing = true;

        OnlineLoadingCommunicate.requestPair(() =>
        {
            playing = false;
            if (OnlineLoadingCommunicate.mode == 0)
                OnlineSceneManager.loadSurvival();
            else
                OnlineSceneManager.loadCountdown();
        });
    }
}

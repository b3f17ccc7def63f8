/*
 * Keeps one listener that lasts across scenes. When the reward callback reports a rank, the
 * listener sets the online top achievement.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineAchievementListener : MonoBehaviour {

    static bool initialized;

    private void Start()
    {
        // The static flag makes every instance after the first destroy itself, so the callback is
        // registered once.
        if (initialized)
        {
            Destroy(gameObject);
            return;
        }
        initialized = true;
        // DontDestroyOnLoad only works on root objects, so the object is detached first.
        transform.SetParent(null);
        DontDestroyOnLoad(gameObject);
        OnlineCommunicateLoginController.i.onDoneRewarded.Add(new OCAction<byte>()
        {
            obj = this,
            action = rank =>
            {
                // OCAction's obj check compares references. This check uses Unity's comparison, so
                // nothing happens once the listener is destroyed.
                if (this != null)
                {
                    ArchievementList.instance.setOnlineTopAchievement(rank);
                }
            }
        });
    }
}

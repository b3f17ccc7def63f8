using UnityEngine;

/// <summary>The countdown match's scene; archers report the items they use through its link.</summary>
public class OnlineCountdownSceneController : MonoBehaviour
{
    public static OnlineCountdownSceneController instance;

    public OnlineSurvivalCommunicate serverCommunicate;

    void Awake()
    {
        instance = this;
    }
}

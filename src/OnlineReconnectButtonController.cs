using UnityEngine;
using UnityEngine.SceneManagement;

public class OnlineReconnectButtonController : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Forces a full initialisation on the reloaded select screen, after logging out of the current
    /// session.
    /// </summary>
    public void Reconnect()
    {
        OnlineInitializeUIController.ForceInitialize = true;
        OnlineCommunicateLoginController.i.LogOut();
        OnlineSceneManager.loadSelectMode();
    }
}

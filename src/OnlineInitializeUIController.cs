using UnityEngine;

/// <summary>
/// The view shown on entering the online area: connects to the game server, asks for a name when
/// there is none (or a rename was asked for), then logs in. A failed connection shows the reconnect
/// view.
/// </summary>
public class OnlineInitializeUIController : MonoBehaviour
{
    /// <summary>
    /// Forces a fresh connection and login, even while still logged in.
    /// </summary>
    public static bool ForceInitialize = false;

    public OnlineSelectNameController selectName;
    public OnlineLoginUIController loginView;
    public Transform reconnectView;

    void Start()
    {
        bool rename = OnlineSelectNameController.forceRename;
        if (!ForceInitialize && !rename && OnlineLoginUIController.successInfo != null && OnlineCommunicateLoginController.IsConnecting())
        {
            loginView.loggedIn();
            return;
        }
        ForceInitialize = false;

        if (!OnlineCommunicateLoginController.i.Connect())
        {
            reconnectView.gameObject.SetActive(true);
            return;
        }

        if (rename || FOnUsername.getUsername().Length == 0)
        {
            selectName.startPopup((string name) =>
            {
                FOnUsername.setUsername(name.Trim());
                loginView.login();
            });
        }
        else
        {
            loginView.login();
        }
    }
}

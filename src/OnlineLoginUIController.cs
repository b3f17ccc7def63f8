using System;
using UnityEngine;

/// <summary>
/// Logs in under the player's name; once the server answers, the initialize view gives way to the
/// mode select.
/// </summary>
public class OnlineLoginUIController : MonoBehaviour
{
    [Serializable]
    public class LoginInformation
    {
        public string name;
    }

    /// <summary>
    /// The server's answer to the last login; null while logged out.
    /// </summary>
    public static LoginInformation successInfo;

    public OnlineInitializeUIController initializeView;
    public OnlineSelectModeController selectMode;

    public void login()
    {
        successInfo = null;
        OnlineCommunicateLoginController.i.listenOnce("login", (string json) =>
        {
            successInfo = JsonUtility.FromJson<LoginInformation>(json);
            loggedIn();
        });
        OnlineCommunicateLoginController.i.send("login", new LoginInformation() { name = FOnUsername.getUsername() });
    }

    public void loggedIn()
    {
        initializeView.gameObject.SetActive(false);
        selectMode.show();
    }
}

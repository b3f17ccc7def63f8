using System;
using System.Collections.Generic;
using socketplugin;
using UnityEngine;

/// <summary>
/// The link to the game server: connects, sends, and hands each message the server sent to its
/// listeners on the main thread, through ExecuteOnMainThreadController's queue. One object lives
/// across scenes (made by FOnStatus.Init).
/// </summary>
public class OnlineCommunicateLoginController : MonoBehaviour
{
    public static OnlineCommunicateLoginController i;

    /// <summary>
    /// Called with the rank when the server grants a top-rank reward.
    /// </summary>
    public List<OCAction<byte>> onDoneRewarded = new List<OCAction<byte>>();

    private List<KeyValuePair<string, Action<string>>> listeners = new List<KeyValuePair<string, Action<string>>>();

    /// <summary>
    /// Counts the links opened and closed; a message still queued from an earlier link is dropped.
    /// </summary>
    private int link;

    public static void Init()
    {
        if (i != null)
            return;
        i = new GameObject("OnlineCommunicateLoginController").AddComponent<OnlineCommunicateLoginController>();
        DontDestroyOnLoad(i.gameObject);
        ExecuteOnMainThreadController.Init();
        OnlineCommunicateLoginController controller = i;
        ShareNetWork.onReceive = (command, json) =>
        {
            int link = controller.link;
            ExecuteOnMainThreadController.ExecuteOnMainThread.Enqueue(() =>
            {
                if (link == controller.link)
                    controller.receive(command, json);
            });
        };
    }

    public static bool IsConnecting()
    {
        return ShareNetWork.connected;
    }

    public bool Connect()
    {
        link++;
        return ShareNetWork.Connect(FOnStatus.host, FOnStatus.port);
    }

    public void LogOut()
    {
        send("logout", null);
        link++;
        ShareNetWork.Close();
        OnlineLoginUIController.successInfo = null;
        FOnStatus.ResetTopRank();
    }

    public void send(string command, object data)
    {
        ShareNetWork.Send(command, data == null ? "{}" : JsonUtility.ToJson(data));
    }

    public void listen(string command, Action<string> listener)
    {
        listeners.Add(new KeyValuePair<string, Action<string>>(command, listener));
    }

    public void unlisten(string command, Action<string> listener)
    {
        listeners.Remove(new KeyValuePair<string, Action<string>>(command, listener));
    }

    /// <summary>
    /// Listens for the next message of this command only.
    /// </summary>
    public void listenOnce(string command, Action<string> listener)
    {
        Action<string> once = null;
        once = json =>
        {
            unlisten(command, once);
            listener(json);
        };
        listen(command, once);
    }

    void receive(string command, string json)
    {
        if (command == "reward")
        {
            byte rank = JsonUtility.FromJson<RewardInformation>(json).rank;
            foreach (var reward in onDoneRewarded.ToArray())
                reward.Invoke(rank);
        }
        foreach (var listener in listeners.ToArray())
        {
            if (listener.Key == command)
                listener.Value(json);
        }
    }

    [Serializable]
    public class RewardInformation
    {
        public byte rank;
    }
}

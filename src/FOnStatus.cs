using System;
using socketplugin;

/// <summary>
/// The online status the start menu sets up: the link object, the game server's address and a fresh
/// ranking.
/// </summary>
public static class FOnStatus
{
    public static string host;
    public static int port;

    public static void Init()
    {
        OnlineCommunicateLoginController.Init();
    }

    /// <summary>
    /// The address comes from the GAME_SERVER setting ("host:port"); without it the server is on this
    /// machine.
    /// </summary>
    public static void IPPortInitialize()
    {
        string setting = Environment.GetEnvironmentVariable("GAME_SERVER");
        if (string.IsNullOrEmpty(setting))
            setting = "localhost:7770";
        int colon = setting.LastIndexOf(':');
        host = setting.Substring(0, colon);
        port = int.Parse(setting.Substring(colon + 1));
    }

    [Serializable]
    public class ListRequest
    {
        public string name;
    }

    /// <summary>
    /// Asks the game server for one of the lists it keeps for the game by name (such as the top-rank
    /// rewards) and hands over its JSON when it comes; an empty answer, or no server there, hands
    /// over nothing.
    /// </summary>
    public static void requestList(string name, Action<string> onList)
    {
        if (!OnlineCommunicateLoginController.IsConnecting() && !OnlineCommunicateLoginController.i.Connect())
            return;
        OnlineCommunicateLoginController.i.listenOnce(name, json =>
        {
            if (!string.IsNullOrEmpty(json))
                onList(json);
        });
        OnlineCommunicateLoginController.i.send("list", new ListRequest() { name = name });
    }

    public static void ResetTopRank()
    {
        FOnTopPlayer.setPlayerList(null);
        ShareNetWork.liranking = null;
    }
}

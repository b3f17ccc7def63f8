using System;
using socketplugin;
using UnityEngine;

/// <summary>
/// The top players' list from the game server, with the player's own row.
/// </summary>
public static class FOnTopPlayer
{
    public class PlayerInformation
    {
        /// <summary>
        /// From 0; shown as rank + 1.
        /// </summary>
        public int rank;
        public string name;
        public string countryCode;
        public long coin;
    }

    public class PlayerList
    {
        public PlayerInformation[] playersInformation;
        /// <summary>
        /// The player's own row.
        /// </summary>
        public int playerIndex;
    }

    private static PlayerList playerList;

    /// <summary>
    /// Asks the server for the ranking and returns the list shown last (null if none). onDone runs
    /// when the new ranking arrives, unless release ran first.
    /// </summary>
    public static PlayerList requestTopPlayerInformation(MonoBehaviour owner, Action<PlayerList> onDone, ref Action release)
    {
        OnlineCommunicateLoginController link = OnlineCommunicateLoginController.i;
        Action<string> listener = json => onDone(getRanking());
        link.listen("ranking", listener);
        release = () => link.unlisten("ranking", listener);
        link.send("ranking", null);
        return playerList;
    }

    public static PlayerList getPlayerList()
    {
        return playerList;
    }

    public static void setPlayerList(PlayerList list)
    {
        playerList = list;
    }

    /// <summary>
    /// The ranking the server pushed last; the own row is the one with the player's name.
    /// </summary>
    public static PlayerList getRanking()
    {
        PlayerInformation[] players = ShareNetWork.liranking.ConvertAll(r => new PlayerInformation()
        {
            rank = r.i,
            name = r.name,
            countryCode = r.countrycode,
            coin = r.score
        }).ToArray();
        return new PlayerList()
        {
            playersInformation = players,
            playerIndex = Mathf.Max(0, Array.FindIndex(players, p => p.name == FOnUsername.getUsername()))
        };
    }
}

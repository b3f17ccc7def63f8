using System;
using UnityEngine;

/// <summary>
/// A survival match with the game server: what the player sends (score, health, items, leaving) and
/// what comes back (the start, the opponent's updates, the result).
/// </summary>
public static class FOnSurvival
{
    [Serializable]
    public class SurvivalStartInformation
    {
        /// <summary>
        /// Seconds the match has already run on the server.
        /// </summary>
        public float latency;
        /// <summary>
        /// Seconds a countdown match lasts.
        /// </summary>
        public float duration;
    }

    [Serializable]
    public class PlayerAddScoreInformation
    {
        public int score;
        /// <summary>
        /// 1 headshot, 0 other.
        /// </summary>
        public byte scoreID;
    }

    [Serializable]
    public class PlayerHealthInformation
    {
        /// <summary>
        /// 0..1 of full health.
        /// </summary>
        public float currentHealth;
        /// <summary>
        /// 0 damage, 1 headshot, 2 boom, 3 health buff.
        /// </summary>
        public byte healthChangeType;
    }

    [Serializable]
    public class PlayerItemInformation
    {
        /// <summary>
        /// 0 health, 1 super arrow, 2 shield, 3 freeze.
        /// </summary>
        public byte itemID;
        public float health;
    }

    [Serializable]
    public class GameOverInformation
    {
        public OnlineCommunicateGameplayController.GameOverType Type;
        public int PlayerScore;
        public int CompetitorScore;
    }

    [Serializable]
    public class SurvivalFinishInformation
    {
        public GameOverInformation gameOverType;
    }

    /// <summary>
    /// Hands back the senders through the ref delegates and listens until release runs; the match
    /// starts on the server's answer to "ready".
    /// </summary>
    public static void StartGame(OnlineSurvivalCommunicate owner, Action<SurvivalStartInformation> onStart,
        ref Action<PlayerAddScoreInformation> playerTotalScore, ref Action<PlayerHealthInformation> playerHealth,
        ref Action<PlayerItemInformation> playerEffect, Action<PlayerAddScoreInformation> competitorTotalScore,
        Action<PlayerHealthInformation> competitorHealth, Action<PlayerItemInformation> competitorEffect,
        Action<SurvivalFinishInformation> onGameOver, ref Action playerExit, Action disconnect, ref Action release)
    {
        OnlineCommunicateLoginController link = OnlineCommunicateLoginController.i;
        Action<string>[] listeners =
        {
            json => onStart(JsonUtility.FromJson<SurvivalStartInformation>(json)),
            json => competitorTotalScore(JsonUtility.FromJson<PlayerAddScoreInformation>(json)),
            json => competitorHealth(JsonUtility.FromJson<PlayerHealthInformation>(json)),
            json => competitorEffect(JsonUtility.FromJson<PlayerItemInformation>(json)),
            json => onGameOver(JsonUtility.FromJson<SurvivalFinishInformation>(json)),
            json => disconnect(),
        };
        string[] commands = { "start", "score", "health", "item", "gameover", "disconnect" };
        for (int i = 0; i < commands.Length; i++)
            link.listen(commands[i], listeners[i]);

        playerTotalScore = info => link.send("score", info);
        playerHealth = info => link.send("health", info);
        playerEffect = info => link.send("item", info);
        playerExit = () => link.send("leave", null);
        release = () =>
        {
            for (int i = 0; i < commands.Length; i++)
                link.unlisten(commands[i], listeners[i]);
        };

        link.send("ready", null);
    }
}

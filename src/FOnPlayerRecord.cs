/*
 * Gives the game two views of the player's online record. requestPlayerRecord returns at once the
 * values stored on this device, and also asks the server for its copy over the login connection;
 * that copy reaches onFresh later. saveRecord writes a Records back to the same storage keys the
 * request reads, field for field. Nothing here stores the server's reply, so its values reach the
 * device only if onFresh passes them to saveRecord.
 */
using System;
using UnityEngine;

/// <summary>
/// The player's online record: kept here in FOnUserPref, brought up to date by the server.
/// </summary>
public static class FOnPlayerRecord
{
    [Serializable]
    public class Records
    {
        public int win;
        public int draw;
        public int lose;
        /// <summary>
        /// Best win streak.
        /// </summary>
        public int mwin;
        public int kills;
        public int headshot;
        public float best_survival_time;
        public int best_countdown_score;
    }

    /// <summary>
    /// Returns the record kept here; onFresh gets the server's once it arrives.
    /// </summary>
    public static Records requestPlayerRecord(Action<Records> onFresh)
    {
        // JsonUtility fills Records by field name, so the reply's keys must be win, draw, lose,
        // mwin and so on, and a key the reply lacks leaves that field at 0.
        OnlineCommunicateLoginController.i.listenOnce("record", (string json) => onFresh(JsonUtility.FromJson<Records>(json)));
        OnlineCommunicateLoginController.i.send("record", null);

        // mwin is read from FOnUserPref's outer best streak, not from SurvivalScore's, and the
        // countdown best has its own PlayerPrefs key; every value here is 0 until it is first
        // saved.
        return new Records()
        {
            win = FOnUserPref.SurvivalScore.getWin(),
            draw = FOnUserPref.SurvivalScore.getDraw(),
            lose = FOnUserPref.SurvivalScore.getLose(),
            mwin = FOnUserPref.getBestMultiWin(),
            kills = FOnUserPref.SurvivalScore.getKills(),
            headshot = FOnUserPref.SurvivalScore.getHeadshots(),
            best_survival_time = FOnUserPref.SurvivalScore.getBestTime(),
            best_countdown_score = PlayerPrefs.GetInt("OnlineBestCountdownScore")
        };
    }

    public static void saveRecord(Records records)
    {
        FOnUserPref.SurvivalScore.setWin(records.win);
        FOnUserPref.SurvivalScore.setDraw(records.draw);
        FOnUserPref.SurvivalScore.setLose(records.lose);
        FOnUserPref.setBestMultiWin(records.mwin);
        FOnUserPref.SurvivalScore.setKills(records.kills);
        FOnUserPref.SurvivalScore.setHeadshots(records.headshot);
        FOnUserPref.SurvivalScore.setBestTime(records.best_survival_time);
        PlayerPrefs.SetInt("OnlineBestCountdownScore", records.best_countdown_score);
    }
}

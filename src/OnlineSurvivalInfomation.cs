/*
 * Holds per-match survival counters for the player and the competitor. Each new instance replaces
 * the static i, so code elsewhere reads the one built last.
 */
using UnityEngine;

public class OnlineSurvivalInfomation {
    public static OnlineSurvivalInfomation i;
    public int playerScore;
    public int playerKill;
    public int playerHeadshot;

    public int competitorScore;
    public int competitorHeadshot;

    public OnlineSurvivalInfomation()
    {
        i = this;
    }
}

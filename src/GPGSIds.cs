/// <summary>
/// Holds the high-score leaderboard identifier string as a compile-time constant.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_highscore = "LEADERBOARD_ID_PLACEHOLDER";
}

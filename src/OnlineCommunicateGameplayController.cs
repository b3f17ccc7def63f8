/// <summary>
/// The match's link to the game server; its result types are shared by every mode.
/// </summary>
public class OnlineCommunicateGameplayController
{
    /// <summary>
    /// unavailabe: the server has no result for the match.
    /// </summary>
    public enum GameOverType
    {
        win,
        draw,
        lose,
        unavailabe
    }
}

// Stand-in for the sign-in and leaderboard service: it keeps the best score it is given per
// leaderboard and shows nothing.
using System.Collections.Generic;

public static class Leaderboard
{
	static readonly Dictionary<string, long> best = new Dictionary<string, long>();

	/// <summary>
	/// Submits a score; the leaderboard keeps the best one.
	/// </summary>
	public static void ReportScore(string leaderboardId, long score)
	{
		long old;
		if (!best.TryGetValue(leaderboardId, out old) || score > old)
			best[leaderboardId] = score;
	}

	/// <summary>
	/// Would show the leaderboard's page; nothing is shown here.
	/// </summary>
	public static void Show(string leaderboardId)
	{
	}

	/// <summary>
	/// Host side: the best score submitted to a leaderboard, 0 when none.
	/// </summary>
	public static long Score(string leaderboardId)
	{
		long score;
		best.TryGetValue(leaderboardId, out score);
		return score;
	}

	/// <summary>
	/// Host side: forgets every score.
	/// </summary>
	public static void Reset()
	{
		best.Clear();
	}
}

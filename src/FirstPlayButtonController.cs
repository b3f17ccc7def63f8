/// <summary>
/// The first game of each day pays a bonus, shown on the game-over menu.
/// </summary>
public static class FirstPlayButtonController
{
	public static int rewardCoin = 100;

	public static void Reward()
	{
		GamePref.addCoin(rewardCoin);
		FirstPlayPref.setTodayRewarded();
		CoinController.UpdateUIAll();
	}
}

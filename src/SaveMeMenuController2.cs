/// <summary>
/// The revive offer after the second death: the same menu, its video played through
/// GlobalFunction.
/// </summary>
public class SaveMeMenuController2 : SaveMeMenuController
{
	public void watchVideo()
	{
		GlobalFunction.itemVideoRewardAds(() => { }, (success) =>
		{
			if (success)
			{
				buyComplete();
			}
		});
	}
}

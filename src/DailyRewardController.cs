/*
 * Shows a seven-day daily reward popup and grants item and coin rewards. The static methods check
 * whether a reward is due and, if so, load the popup from Resources under the top root canvas. The
 * popup ticks one day slot, and each collect button applies that day's reward once per calendar
 * day through DailyRewardPref, then hides both buttons. The free button plays a rewarded video; on
 * success it grants the next day's reward and moves the day counter forward by two. Showing the
 * popup hides ads, and closing it restores them, unless ads were removed.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardController : MonoBehaviour {

	public Popup popup;

	public Transform collectButton;

	public Transform freeCollectButton;

	public DailyRewardItemController[] items;

	private bool freeButton;

	private bool isFreeBought;

	// Use this for initialization
	void Start () {
		collectButton.gameObject.SetActive(true);
		freeCollectButton.gameObject.SetActive(true);

		UpdateUI(DailyRewardPref.getDayID());
	}
	public static void checkDailyReward() {
		if (isAvailable()) {
			ShowDailyReward();
		}
	}
	public static bool isAvailable() {
		int dayID = DailyRewardPref.getDayID();
		// Only days 0 to 6 exist, so once the counter reaches 7 the popup is no longer offered.
		return !DailyRewardPref.isTodayRewarded() && dayID < 7;
	}
	public static DailyRewardController ShowDailyReward() {
		return InstantiatePopup<DailyRewardController>("Daily Reward");
	}
	public static T InstantiatePopup<T>(string resourceName) where T: UnityEngine.Object {
		// Picks the root canvas with the highest sorting order, so the popup is drawn above the
		// other UI.
		Canvas canvas = UnityEngine.Object.FindObjectsOfType<Canvas>().Where(x => x.transform.parent == null)
			.OrderBy(x => x.sortingOrder)
			.LastOrDefault();
		return MonoBehaviour.Instantiate<T>(Resources.Load<T>(resourceName), canvas.transform, false);
	}
	private void UpdateUI(int dayID) {
		for (int i = 0; i < items.Length; i++) {
			if (i < dayID) {
				items[i].setTick(false);
			} else if (i == dayID) {
				items[i].setTick(true);
			} else {
				items[i].setTick(false);
			}
		}
	}
	public void CollectButton() {
		int dayID = DailyRewardPref.getDayID();

		if (!DailyRewardPref.isTodayRewarded()) {
			applyReward(dayID);
			DailyRewardPref.setTodayRewarded();
		}
		// Ticks the slot after the one just collected; for example, collecting day 2 ticks slot 3.
		UpdateUI(dayID+1);

		collectButton.gameObject.SetActive(false);
		freeCollectButton.gameObject.SetActive(false);
	}
	public void CollectMulButton() {
		int dayID = DailyRewardPref.getDayID();

		if (!DailyRewardPref.isTodayRewarded()) {
			// Works like CollectButton with a multiplier of 2; for example, day 3 gives 2
			// superdamage, 2 shield and 400 coins.
			applyReward(dayID, 2);
			DailyRewardPref.setTodayRewarded();
		}

		UpdateUI(dayID+1);

		collectButton.gameObject.SetActive(false);
		freeCollectButton.gameObject.SetActive(false);
	}
	public void FreeCollectButton() {
		GlobalFunction.itemVideoRewardAds(delegate() {

		}, delegate(bool success) {
			if (success) {
				// isFreeBought allows this popup instance only one free grant, even if the success
				// callback runs again.
				if (!isFreeBought) {
					isFreeBought = true;
					int dayID = DailyRewardPref.getDayID();
					applyReward(dayID + 1);
					// Stores dayID+2 to skip past the granted day; for example, from day 1 it
					// grants day 2's reward and stores 3.
					DailyRewardPref.setDayID(dayID + 2);
				}

				popup.hide();
			}
		});
	}
	/// <summary>
	/// Maps day indexes 0 to 6 to fixed amounts scaled by mul; any other index grants nothing.
	/// </summary>
	private static void applyReward(int index, int mul = 1) {
		switch(index) {
			case 0:
				applyReward(0, 0, 0, 0, 100*mul);
			break;
			case 1:
				applyReward(0, 2*mul, 0, 0, 0);
			break;
			case 2:
				applyReward(0, 0, mul, mul, 0);
			break;
			case 3:
				applyReward(0, mul, mul, 0, 200*mul);
			break;
			case 4:
				applyReward(0, 0, 2*mul, 0, 300*mul);
			break;
			case 5:
				applyReward(mul, 0, 2*mul, 0, 300*mul);
			break;
			case 6:
				applyReward(2*mul,0,2*mul,0,500*mul);
			break;
		}
	}
	private static void applyReward(int health, int superdamage, int shield, int freeze, int coin) {
		if (health > 0) {
			ItemPref.addHealthItem(health);
		}
		if (superdamage > 0) {
			ItemPref.addSuperDamageItem(superdamage);
		}
		if (shield > 0) {
			ItemPref.addShieldItem(shield);
		}
		if (freeze > 0) {
			ItemPref.addFreezeItem(freeze);
		}
		if (coin > 0) {
			GamePref.addCoin(coin);
		}
		// Refreshes every coin display so the new coin total is shown.
		foreach(CoinController coinController in FindObjectsOfType<CoinController>()) {
			coinController.updateUI(0f, 0.6f);
		}
	}

	private void OnEnable() {
		if (!RemoveAdsPref.IsAdRemoved()) {
			GlobalFunction.showAds(false);
		}
	}
	
	private void OnDisable() {
		if (!RemoveAdsPref.IsAdRemoved()) {
			GlobalFunction.showAds(true);
		}
	}
}

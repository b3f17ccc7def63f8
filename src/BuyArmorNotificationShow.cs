/*
 * Runs the enough-coin armor check once when this object starts, which advances the saved counter
 * each time.
 */
using UnityEngine;

public class BuyArmorNotificationShow : MonoBehaviour {

	void Start () {
		BuyArmorNotificationController.ShowEnoughCoinNotification ();
	}
}

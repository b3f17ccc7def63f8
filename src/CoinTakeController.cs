/*
 * A pickup popup that grants coins as soon as it spawns. The cost is doubled for VIP members, then
 * saved, added to the level's collected total and shown on the child label named "number". The
 * popup scales in over 0.1 s, waits 0.7 s, then flies for 0.7 s to the coin counter's icon. It is
 * destroyed at 1.4 s, when that counter starts animating.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinTakeController : MonoBehaviour {
	public int cost = 10;
	void Start () {
		var coinCount = cost;
		if (GamePref.isVipMember.getValue()) {
			// Doubles the reward, so a cost of 10 grants 20.
			coinCount += coinCount;
		}
		transform.Find("number").GetComponent<Text>().text = coinCount.ToString();

		GamePref.addCoin(coinCount);
		GameObject.FindObjectOfType<PlayingSceneController>().collectedCoin += coinCount;
		transform.localScale = new Vector2(0, 0);
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1, "y", 1, "z", 1, "easeType", "linear", "time", 0.1f));
		var coinController = FindObjectOfType<CoinController>();
		
		float firstWait = 0.7f;
		float duration = 0.7f;
		iTween.MoveTo(gameObject, iTween.Hash("position",
			coinController.transform.GetComponentInChildren<Image>().transform.position,
			"easeType", "linear", "time", duration, "delay", firstWait
		));
		
		coinController.updateUI(firstWait + duration);
		Destroy(gameObject, firstWait + duration);
	}
}

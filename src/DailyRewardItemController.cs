/*
 * A single day slot in the reward popup that shows either its day label or a tick, never both.
 */
using UnityEngine;

public class DailyRewardItemController : MonoBehaviour {

	public Transform dayText;
	public Transform tick;

	// Use this for initialization
	void Start () {
		
	}
	public void setTick(bool tick) {
		dayText.gameObject.SetActive(!tick);
		this.tick.gameObject.SetActive(tick);
	}
}

/*
 * Shows the play guide when enabled and fires onGuideCompleted the first time the guide button is
 * touched.
 */
using UnityEngine;

public class PlayButtonGuideController : MonoBehaviour {
	public RectTransformTouch playTouchGuideButton;
	public Transform playTouchGuideView;
	ItemSpawnController[]itemSpawns;
	public UnityEngine.Events.UnityEvent onGuideCompleted;
	UnityEngine.Events.UnityAction itemTouched = ()=>{};
	void Start () {
	}
	void OnEnable(){
		// The handler is stored in a field so the same delegate can remove itself after its first
		// touch, and OnDisable can remove it too. Each enable therefore adds only one listener.
		itemTouched = ()=>{
			onGuideCompleted.Invoke();
			playTouchGuideButton.onTouchDown.RemoveListener(itemTouched);
		};
		playTouchGuideButton.onTouchDown.AddListener(itemTouched);
		playTouchGuideView.gameObject.SetActive(true);
	}
	void OnDisable(){
		playTouchGuideButton.onTouchDown.RemoveListener(itemTouched);
	}
}

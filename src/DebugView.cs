/*
 * Holds a UI Text and falls back to the Text on this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugView : MonoBehaviour {

	public Text text;

	void Awake() {
		if (text == null) {
			text = GetComponent<Text>();
		}
	}
}

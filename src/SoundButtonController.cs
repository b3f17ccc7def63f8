/*
 * Toggle button that stores sound on or off under the "sound" PlayerPrefs key, on by default. It
 * applies the setting by setting the global AudioListener volume to 1 or 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundButtonController : MonoBehaviour {
	public Sprite soundOn, soundOff;
	private Image buttonImage;
	private static string soundKey = "sound";
	// Use this for initialization
	void Awake () {
		buttonImage = GetComponent<Image> ();
		GetComponent<Button> ().onClick.AddListener (clicked);
		updateUI ();
	}
	
	/// <summary>
	/// Flips the stored state, which also changes the volume, then swaps the sprite.
	/// </summary>
	void clicked () {
		enableSound (!isSoundEnable());
		updateUI ();
	}

	private void updateUI() {
		buttonImage.sprite = isSoundEnable () ? soundOn : soundOff;
	}

	public static void enableSound(bool enable) {
		PlayerPrefs.SetInt (soundKey, enable ? 1 : 0);
		PlayerPrefs.Save ();

		_enableAudio (enable);
	}

	/// <summary>
	/// Reading the setting also applies it to AudioListener.volume, so every call brings the global
	/// volume back in line with the saved value.
	/// </summary>
	public static bool isSoundEnable() {
		bool result = PlayerPrefs.GetInt (soundKey,1) == 1;
		
		_enableAudio (result);

		return result;
	}

	static void _enableAudio(bool enable) {
		AudioListener.volume = enable ? 1 : 0;
	}
}

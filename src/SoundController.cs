/*
 * Lazily created singleton that owns one AudioSource on a GameObject kept across scene loads. The
 * rest of the code uses it for one-shot sound effects.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {

	public AudioSource AudioSource;
	private static SoundController _i;
	public static SoundController i{
		get{
			if (_i == null) {
				InitSound ();
			}
			return _i;
		}
	}

	/// <summary>
	/// Does nothing once an instance exists. The AudioSource has playOnAwake off, so it makes no
	/// sound until PlayOneShot is called.
	/// </summary>
	public static void InitSound(){
		if (_i == null) {
			_i = new GameObject ("Sound Controller").AddComponent <SoundController>();
			DontDestroyOnLoad (_i.gameObject);
			_i.AudioSource = _i.gameObject.AddComponent<AudioSource>();
			_i.AudioSource.playOnAwake = false;
		}
	}
	// Use this for initialization
	void Start () {

	}
}

/*
 * Plays a clip loaded from Resources by name through the shared SoundController source.
 */
using UnityEngine;

public class SoundPlay : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	public void PlaySound(string name){
		SoundController.i.AudioSource.PlayOneShot (Resources.Load<AudioClip>(name));
	}
}

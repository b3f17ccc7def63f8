/*
 * Invokes onTimeFinished after time seconds of unscaled real time, then removes this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class DelayCallback : MonoBehaviour {

	public float time = 1f;

	public UnityEvent onTimeFinished = new UnityEvent();

	// Use this for initialization
	void Start () {
		StartCoroutine(callback(time));
	}
	IEnumerator callback(float delay) {
		yield return new WaitForSecondsRealtime(delay);
		onTimeFinished.Invoke();
		// Destroys only this component and leaves the GameObject in place.
		Destroy(this);
	}
}

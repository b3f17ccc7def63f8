/*
 * A component whose Start and Update are empty, so it has no behaviour.
 */
using UnityEngine;

public class ChangeExclude : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}

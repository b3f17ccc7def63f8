/*
 * Exposes a public method that destroys this component's own GameObject.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour {
	public void destroy() {
		GameObject.Destroy(gameObject);
	}
}

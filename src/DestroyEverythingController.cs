/*
 * Destroys any GameObject that enters this object's 2D trigger or collides with it.
 */
using UnityEngine;

public class DestroyEverythingController : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	private void OnTriggerEnter2D(Collider2D other) {
		Destroy(other.gameObject);
	}
	private void OnCollisionEnter2D(Collision2D collision) {
		Destroy(collision.gameObject);
	}
}

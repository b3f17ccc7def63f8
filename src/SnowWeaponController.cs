/*
 * Turns a snow projectile into a one-time burst on impact. A collision, a trigger whose name
 * contains "boom", or an outside beMirror call each start the same coroutine. That coroutine
 * strips the listed components, stops the trails, plays the explosion and moves the object under
 * the Canvas before removing this script.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SnowWeaponController : MonoBehaviour {
    public SpriteRenderer Image;
    public ParticleSystem SnowExploder;
    public Component[] destroyComponents;
    public ParticleSystem[] Tails;

    // Use this for initialization
    void Start() {

    }

	void OnCollisionEnter2D(Collision2D collision) {

        StartCoroutine(beMirror(0, GetComponent<ArrowController>()));
    }

	void OnTriggerEnter2D(Collider2D collider) {
		if (collider.transform.name.ToLower ().Contains ("boom"))
			StartCoroutine (beMirror (0, GetComponent<ArrowController> ()));
	}

    /// <summary>
    /// damage and coll are ignored; this only forwards to the coroutine with zero delay.
    /// </summary>
    public void beMirror(float damage, ArrowController controller, Collision2D coll) {
        StartCoroutine(beMirror(0, controller));
    }

    bool mirrored;

    /// <summary>
    /// The mirrored flag stops repeated hits from running the teardown twice. The object itself is
    /// destroyed five seconds later, which leaves time for the explosion particles to play.
    /// </summary>
    IEnumerator beMirror(float delay, ArrowController controller) {
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(delay);

        if(!mirrored) {
            mirrored = true;
            foreach(Component component in destroyComponents) {
                Destroy(component);
            }

            foreach(ParticleSystem ps in Tails) {
                ps.Stop();
            }

            SnowExploder.gameObject.SetActive(true);
            SnowExploder.Play();

            Destroy(Image.gameObject);
            Destroy(gameObject, 5);
            Destroy(controller);
            Destroy(GetComponent<Animator>());

            // After reparenting under the nearest parent Canvas, the object moves to layer 5,
            // Unity's built-in UI layer.
            transform.SetParent(GetComponentInParent<Canvas>().transform);
            transform.transform.gameObject.layer = 5;

            Destroy(this);
        }
    }
}

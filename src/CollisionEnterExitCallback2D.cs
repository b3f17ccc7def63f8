/*
 * Uses the same filtered forwarding as CollisionCallback2D but has no stay event, so no callback
 * runs on every frame of a lasting contact.
 */
using UnityEngine;
using UnityEngine.Events;

public class CollisionEnterExitCallback2D : ColliderCallbackInterface {

    public class CollisionEvent2D : UnityEvent<GameObject, Collision2D> { }

    public CollisionEvent2D onCollisionEnter = new CollisionEvent2D();
    public CollisionEvent2D onCollisionExit = new CollisionEvent2D();

    void OnCollisionEnter2D(Collision2D coll) {
        if (ComponentCallbackFunction.isInvokable(this, coll.collider)) {
            onCollisionEnter.Invoke(gameObject, coll);
        }
    }

    void OnCollisionExit2D(Collision2D coll) {
        if (ComponentCallbackFunction.isInvokable(this, coll.collider)) {
            onCollisionExit.Invoke(gameObject, coll);
        }
    }
}

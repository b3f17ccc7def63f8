/*
 * Forwards 2D collision enter, stay and exit events to UnityEvents, each passing this GameObject
 * and the collision, but only when ComponentCallbackFunction.isInvokable accepts the other
 * collider under the inherited filters.
 */
using UnityEngine;
using UnityEngine.Events;

public class CollisionCallback2D : ColliderCallbackInterface {

    /// <summary>
    /// Listeners receive this object first, then the collision data.
    /// </summary>
    public class CollisionEvent2D : UnityEvent<GameObject, Collision2D> { }

    public CollisionEvent2D onCollisionEnter = new CollisionEvent2D();
    public CollisionEvent2D onCollisionStay = new CollisionEvent2D();
    public CollisionEvent2D onCollisionExit = new CollisionEvent2D();

    void OnCollisionEnter2D(Collision2D coll) {
        if (ComponentCallbackFunction.isInvokable(this, coll.collider)) {
            onCollisionEnter.Invoke(gameObject, coll);
        }
    }

    void OnCollisionStay2D(Collision2D coll) {
        if (ComponentCallbackFunction.isInvokable(this, coll.collider)) {
            onCollisionStay.Invoke(gameObject, coll);
        }
    }

    void OnCollisionExit2D(Collision2D coll) {
        if (ComponentCallbackFunction.isInvokable(this, coll.collider)) {
            onCollisionExit.Invoke(gameObject, coll);
        }
    }
}

/*
 * Passes each hit to an inspector-assignable UnityEvent that carries the damage amount and the
 * collision. The event is a subclass so Unity can serialize the generic type.
 */
using UnityEngine;
using UnityEngine.Events;

public class CharacterDamageReceiver : MonoBehaviour {
    [System.Serializable]
    public class DamageEvent:UnityEvent<float,Collision2D> {

    }

    public DamageEvent onBeHit = new DamageEvent();


    public void beHit(float healthDamage,Collision2D coll) {
        onBeHit.Invoke(healthDamage,coll);
    }
}

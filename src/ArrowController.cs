using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// One projectile: hurts the fighter whose body it strikes (times the sharpness of its own part
/// that struck), tells its archer of the triggers it passes, such as items, and sticks where it
/// first hits.
/// </summary>
public class ArrowController : MonoBehaviour
{
	[Serializable]
	public class HitEvent : UnityEvent<float, ArrowController, Collision2D> { }

	public float damage = 40;
	/// <summary>
	/// Raised on the first collision with the damage dealt, 0 when no fighter was struck.
	/// </summary>
	public HitEvent onHit = new HitEvent();
	[NonSerialized]
	public StickmanArcherController shooter;

	void OnCollisionEnter2D(Collision2D coll)
	{
		float dealt = 0;
		CharacterDamageReceiver receiver = coll.collider.GetComponentInParent<CharacterDamageReceiver>();
		if (receiver != null)
		{
			ColliderShapness sharp = coll.otherCollider == null ? null : coll.otherCollider.GetComponent<ColliderShapness>();
			dealt = damage * (sharp == null ? 1 : sharp.sharpness);
			receiver.beHit(dealt, coll);
			if (shooter != null)
			{
				shooter.rival = receiver.GetComponentInParent<StickmanArcherCharacter>();
				shooter.OnApplySkill.Invoke();
			}
		}
		onHit.Invoke(dealt, this, coll);
		Rigidbody2D body = GetComponent<Rigidbody2D>();
		body.velocity = Vector2.zero;
		body.simulated = false;
		transform.SetParent(coll.collider.transform, true);
		Destroy(gameObject, 5);
		Destroy(this);
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		if (shooter != null)
		{
			shooter.onArrowTriggerEnter.Invoke(gameObject, coll);
		}
	}
}

using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A bomb: the first collision reported by its collision relays (or a direct call) sets it off,
/// hurting every live fighter within radius and pushing them away from it.
/// </summary>
public class BoomController : MonoBehaviour
{
	public float damage = 100;
	public float radius = 300;
	public float force = 500;
	public UnityEvent onExplode = new UnityEvent();
	bool exploded;

	void Awake()
	{
		foreach (CollisionCallback2D relay in GetComponentsInChildren<CollisionCallback2D>(true))
		{
			relay.onCollisionEnter.AddListener(OnBoomCollision);
		}
	}

	/// <summary>
	/// Both arguments may be null.
	/// </summary>
	public void OnBoomCollision(GameObject part, Collision2D coll)
	{
		if (exploded)
		{
			return;
		}
		exploded = true;
		foreach (StickmanArcherCharacter fighter in FindObjectsOfType<StickmanArcherCharacter>())
		{
			Vector2 away = fighter.archer.transform.position - transform.position;
			if (fighter.archer.alive && away.magnitude <= radius)
			{
				fighter.beHit(damage, transform.position, away.normalized * force);
			}
		}
		onExplode.Invoke();
		Destroy(gameObject);
	}
}

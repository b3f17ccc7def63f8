using UnityEngine;

/// <summary>
/// The shield around a fighter: its collider stops projectiles before they reach the body, and it
/// removes itself once its duration is up.
/// </summary>
public class ShieldController : MonoBehaviour
{
	public float duration = 5f;

	void Start()
	{
		Destroy(gameObject, duration);
	}
}

using UnityEngine;

/// <summary>
/// A health pickup: it flies to the first fighter whose projectile reaches it and is gone.
/// </summary>
public class HealthItemController : MonoBehaviour
{
	public void setOwner(GameObject owner)
	{
		ItemPanelController.takeAway(transform, owner.transform.position, 1f);
	}
}

using UnityEngine;

/// <summary>
/// The ice on a frozen fighter: freezes it when it appears and thaws it when it melts after its
/// duration or is removed, unless the fighter has died meanwhile.
/// </summary>
public class FreezeElement : MonoBehaviour
{
	public float duration = 5f;
	StickmanArcherCharacter character;

	void Start()
	{
		character = GetComponentInParent<StickmanArcherCharacter>();
		character.freeze = true;
		Destroy(gameObject, duration);
	}

	void OnDestroy()
	{
		if (character != null && character.archer.alive)
		{
			character.freeze = false;
		}
	}
}

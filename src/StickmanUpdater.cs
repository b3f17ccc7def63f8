using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Builds the fighter named stickmanName (a Resources prefab) as its child when it comes alive, on
/// this object's side (layer), with its health scaled by healthScale. On the player's side
/// ("StickmanA") the fighter also wears the outfit: the trial one, else the current one, adding
/// the outfit's health and its parts (prefab "Stickman_" + ID, such as a skill).
/// </summary>
public class StickmanUpdater : MonoBehaviour
{
	[Serializable]
	public class InitializedEvent : UnityEvent<StickmanUpdater> { }

	public string stickmanName;
	public float healthScale = 1;
	public InitializedEvent onInitialized = new InitializedEvent();
	/// <summary>
	/// Raised when the fighter dies.
	/// </summary>
	public UnityEvent onDie = new UnityEvent();
	[NonSerialized]
	public StickmanArcherCharacter stickman;

	void Awake()
	{
		stickman = Instantiate(Resources.Load<StickmanArcherCharacter>(stickmanName), transform, false);
		float boostHealth = 0;
		if (gameObject.layer == LayerMask.NameToLayer("StickmanA"))
		{
			ShopArmorList.Armor armor = ShopArmorList.getWeaponTrial() >= 0 ? ShopArmorList.armors[ShopArmorList.getWeaponTrial()] : ShopArmorList.getCurrentArmor();
			boostHealth = armor.boostHealth;
			Transform outfit = Resources.Load<Transform>(armor.getPrefabResourcesName());
			if (outfit != null)
			{
				Instantiate(outfit, stickman.transform, false);
			}
		}
		// Parts on the prefab's own layer move to this side; parts on other layers keep theirs.
		int prefabLayer = stickman.gameObject.layer;
		foreach (Transform part in stickman.GetComponentsInChildren<Transform>(true))
		{
			if (part.gameObject.layer == prefabLayer)
			{
				part.gameObject.layer = gameObject.layer;
			}
		}
		stickman.health.maximumHealth = (stickman.health.maximumHealth + boostHealth) * healthScale;
		stickman.health.currentHealth = stickman.health.maximumHealth;
		stickman.onDie.AddListener(onDie.Invoke);
	}

	/// <summary>
	/// The fighter is built on waking, so other parts can use it in their Start; onInitialized
	/// comes with this first frame, after whoever activated the updater has gone on.
	/// </summary>
	void Start()
	{
		onInitialized.Invoke(this);
	}
}

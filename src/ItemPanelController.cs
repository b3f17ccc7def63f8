using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The item panel: an item shot in a match flies into its slot and joins the stock (ItemPref); a
/// slot's button uses one item of the stock on the player (the live fighter on "StickmanA") when
/// the item takes effect.
/// </summary>
public class ItemPanelController : MonoBehaviour
{
	public Transform shieldSlot;
	public Transform healthSlot;
	public Transform freezeSlot;
	public Transform superArrowSlot;

	public void takeShieldItem(Transform item, float moveScale)
	{
		take(item, moveScale, shieldSlot, ItemPref.addShieldItem);
	}

	public void takeHealthItem(Transform item, float moveScale)
	{
		take(item, moveScale, healthSlot, ItemPref.addHealthItem);
	}

	public void takeFreezeItem(Transform item, float moveScale)
	{
		take(item, moveScale, freezeSlot, ItemPref.addFreezeItem);
	}

	public void takeSuperArrowItem(Transform item, float moveScale)
	{
		take(item, moveScale, superArrowSlot, ItemPref.addSuperDamageItem);
	}

	static void take(Transform item, float moveScale, Transform slot, Action<int> addStock)
	{
		takeAway(item, slot.position, moveScale);
		addItem(addStock, 1);
	}

	public void useShield()
	{
		useItem(ItemPref.getShieldItem(), ItemPref.addShieldItem, player => player.addShield());
	}

	public void useHealth()
	{
		useItem(ItemPref.getHealthItem(), ItemPref.addHealthItem, player => player.addHealth(110));
	}

	public void useFreeze()
	{
		useItem(ItemPref.getFreezeItem(), ItemPref.addFreezeItem, player => player.freezeEnemy());
	}

	public void useSuperArrow()
	{
		useItem(ItemPref.getSuperDamageItem(), ItemPref.addSuperDamageItem, player => player.superArrow());
	}

	void useItem(int stock, Action<int> addStock, Func<StickmanArcherCharacter, bool> use)
	{
		StickmanArcherCharacter player = FindObjectsOfType<StickmanArcherCharacter>()
			.FirstOrDefault(fighter => fighter.gameObject.layer == LayerMask.NameToLayer("StickmanA") && fighter.archer.alive);
		if (stock > 0 && player != null && use(player))
		{
			addItem(addStock, -1);
		}
	}

	static void addItem(Action<int> addStock, int number)
	{
		addStock(number);
		foreach (ItemNumberCountController count in FindObjectsOfType<ItemNumberCountController>())
		{
			count.UpdateNumberCount();
		}
	}

	/// <summary>
	/// A taken item can no longer be hit; it shrinks by scale, flies to the point and is gone.
	/// </summary>
	public static void takeAway(Transform item, Vector3 to, float scale)
	{
		foreach (Collider2D collider in item.GetComponentsInChildren<Collider2D>())
		{
			collider.enabled = false;
		}
		item.localScale = item.localScale * scale;
		iTween.MoveTo(item.gameObject, iTween.Hash("position", to, "easeType", "linear", "time", 0.5f));
		Destroy(item.gameObject, 0.5f);
	}
}

/*
 * Ties together a UI stickman's health, hit reactions, pickups and death. Awake loads prefabs from
 * Resources and wires three events to this component: the child StickmanArcherController's
 * arrow-trigger event, the HealthController's death event, and a hit event from an added
 * CharacterDamageReceiver. Hits go through beHit, which logs a health-change type, stores the last
 * impact, spawns blood and subtracts health. die() then turns the stored impact into a knockback
 * force for the archer. Items hit by arrows either apply at once or go to ItemPanelController.
 * Each applied item is reported to the online scene controller when the active scene is Countdown
 * or Survival.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System.Linq;
using UnityEngine.SceneManagement;

public class StickmanArcherCharacter : MonoBehaviour
{
	[System.NonSerialized]
	public int weaponID;
	/// <summary>
	/// die() destroys this object after this many seconds. A negative value keeps it in the scene.
	/// </summary>
	public float destroyDelay;
	/// <summary>
	/// Object names counted as a headshot when they match the hit collider's name or its parent's
	/// name. Such a hit multiplies damage by 3.
	/// </summary>
	public string[] x2DamageName;
	[System.NonSerialized]
	public HealthController health;
	Transform healthUpAnimation;
	RectTransform _rectTransform;
	public RectTransform rectTransform
	{
		get
		{
			// Unity's null check also treats a destroyed component as null, so the getter looks
			// the component up again in that case.
			if (_rectTransform == null)
			{
				_rectTransform = GetComponent<RectTransform>();
			}
			return _rectTransform;
		}
	}
	StickmanArcherController _archer;
	public StickmanArcherController archer
	{
		get
		{
			if (_archer == null)
			{
				// Passing true also finds the archer on an inactive child.
				_archer = GetComponentInChildren<StickmanArcherController>(true);
			}
			return _archer;
		}
	}
	FreezeElement freezePrefab;
	ShieldController shieldPrefab;
	CoinTakeController coinTakePrefab;
	public bool immortal;
	/// <summary>
	/// When set, a death during normal play drops a coin pickup worth 10, or 15 after a headshot.
	/// </summary>
	public bool dieforCoin;
	public float automaticStickmanStartBowing;
	bool _freeze = false;
	[System.NonSerialized]
	public bool headshot;
	RectTransform blood;
	Transform headShotPrefab;

	/// <summary>
	/// Append-only log of every damage, headshot and heal this character received.
	/// </summary>
	public List<HealthChangeType> healthChanges = new List<HealthChangeType>();
	public AudioClip beHitSound;
	public AudioClip dieSound;
	[System.NonSerialized]
	public AudioSource audioSource;

	public enum HealthChangeType
	{
		damage,
		headshot,
		boom,
		buffHealth,
	}

	[System.NonSerialized]
	public UnityEvent onDie = new UnityEvent();
	[System.NonSerialized]
	public UnityEvent onFreeze = new UnityEvent();
	[System.NonSerialized]
	public UnityEvent onUnfreeze = new UnityEvent();
	public bool lowHealthAlert;
	/// <summary>
	/// Relies on a child named "Health" and a child archer. Both are needed before any listener can
	/// be attached.
	/// </summary>
	void Awake()
	{
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.volume = 1;
		coinTakePrefab = (Resources.Load("CoinTake", typeof(Transform)) as Transform).GetComponent<CoinTakeController>();
		freezePrefab = (Resources.Load("freeze", typeof(Transform)) as Transform).GetComponent<FreezeElement>();
		shieldPrefab = (Resources.Load("shield", typeof(Transform)) as Transform).GetComponent<ShieldController>();
		health = transform.Find("Health").GetComponent<HealthController>();
		blood = Resources.Load("Blood", typeof(RectTransform)) as RectTransform;
		headShotPrefab = Resources.Load("HeadshotTip", typeof(Transform)) as Transform;
		healthUpAnimation = Resources.Load("HealthUpAnimation", typeof(Transform)) as Transform;
		archer.onArrowTriggerEnter.AddListener(OnArrowTriggerEnter);
		// HealthController's death event leads to the impact-based die(), so a lethal hit uses the
		// impact stored by beHit.
		health.onDie.AddListener(() => { die(); });
		// The receiver is added at runtime. Its hit event is routed to whichever beHit overload
		// matches the event's parameter types.
		archer.gameObject.AddComponent<CharacterDamageReceiver>().onBeHit.AddListener(beHit);
	}

	void Start()
	{
		if (beHitSound == null)
		{
			beHitSound = Resources.Load("behit", typeof(AudioClip)) as AudioClip;
		}
		if (dieSound == null)
		{
			dieSound = Resources.Load("die", typeof(AudioClip)) as AudioClip;
		}
		// Thawing always returns the archer to idle, because the freeze setter raises this event.
		onUnfreeze.AddListener(archer.idle);
		foreach (var item in GetComponentsInChildren<UnityEngine.UI.Image>())
		{
			// Turns off raycast targets on every child image so UI input passes through the
			// character.
			item.raycastTarget = false;
		}
		health.lowHealthAlert = lowHealthAlert;
	}

	static bool isOnlineCoundown()
	{
		if (SceneManager.GetActiveScene().name.Equals("Countdown"))
		{
			return true;
		}
		return false;
	}

	static bool isOnlineSurvival()
	{
		if (SceneManager.GetActiveScene().name.Equals("Survival"))
		{
			return true;
		}
		return false;
	}

	public bool forceUseItem = true;
	public bool forceUseVideoReward = true;
	void OnArrowTriggerEnter(GameObject arrow, Collider2D coll)
	{
		_OnArrowTriggerEnter(arrow, coll);
	}

	/// <summary>
	/// Returns true when the collider was handled as a pickup and false when its name matches no
	/// known item. A HealthItemController is checked first and restores a full maximumHealth
	/// amount. Names are lowercased before matching, so "SuperArrow" matches "superarrow". A name
	/// containing "video" wins over any other keyword.
	/// </summary>
	public bool _OnArrowTriggerEnter(GameObject arrow, Collider2D coll)
	{
		if (coll.GetComponent<HealthItemController>())
		{
			var healthItem = coll.GetComponent<HealthItemController>();
			healthItem.setOwner(gameObject);
			addHealth(health.maximumHealth);
			return true;
		}
		ItemPanelController itemPanelController = Object.FindObjectOfType<ItemPanelController>();
		string name = coll.transform.name.ToLower();
		float moveScale = 0.7f;
		if (name.Contains("video"))
		{
			if (forceUseVideoReward)
			{
				// Values 0..3 give each of the four rewards a one-in-four chance.
				int i = Random.Range(0, 4);
				if (i == 0)
				{
					addShield(true, true);
				}
				else if (i == 1)
				{
					addHealth(110);
				}
				else if (i == 2)
				{
					freezeEnemy(true);
				}
				else
				{
					superArrow();
				}
			}
			else
			{
				VideoRewardController.potentialVideoReward();
			}
			Destroy(coll.gameObject);
			return true;
		}
		else if (forceUseItem)
		{
			// In this branch the item takes effect at once and the pickup object is destroyed
			// here.
			if (name.Contains("shield"))
			{
				addShield(true, true);
				Destroy(coll.gameObject);
			}
			else if (name.Contains("health"))
			{
				addHealth(110);
				Destroy(coll.gameObject);
			}
			else if (name.Contains("freeze"))
			{
				freezeEnemy(true);
				Destroy(coll.gameObject);
			}
			else if (name.Contains("superarrow"))
			{
				superArrow();
				Destroy(coll.gameObject);
			}
			else
			{
				return false;
			}
		}
		else
		{
			// Here the pickup is handed to the item panel with a 0.7 move scale instead of being
			// applied.
			if (name.Contains("shield"))
			{
				itemPanelController.takeShieldItem(coll.transform, moveScale);
			}
			else if (name.Contains("health"))
			{
				itemPanelController.takeHealthItem(coll.transform, moveScale);
			}
			else if (name.Contains("freeze"))
			{
				itemPanelController.takeFreezeItem(coll.transform, moveScale);
			}
			else if (name.Contains("superarrow"))
			{
				itemPanelController.takeSuperArrowItem(coll.transform, moveScale);
			}
			else
			{
				return false;
			}
		}

		return true;
	}

	void beHitSoundPlay(bool die = false)
	{
		// Silent once the archer is dead. die() calls this before archer.die, so the death sound
		// still plays.
		if (!archer.alive)
		{
			return;
		}
		audioSource.PlayOneShot(die ? dieSound : beHitSound);
	}

	/// <summary>
	/// Freezes every other character on a different layer. Returns true if at least one freeze was
	/// applied, and only then reports item code 3 online along with current health over maximum
	/// health.
	/// </summary>
	public bool freezeEnemy(bool force = false)
	{
		if (!archer.alive)
		{
			return false;
		}
		StickmanArcherCharacter[] fighters = Object.FindObjectsOfType<StickmanArcherCharacter>();
		bool result = false;
		foreach (StickmanArcherCharacter stickmanArcherCharacter in fighters)
		{
			if (!(stickmanArcherCharacter == this) && !stickmanArcherCharacter.gameObject.layer.Equals(gameObject.layer))
			{
				if (stickmanArcherCharacter.addFreeze(force))
				{
					result = true;
				}
			}
		}
		if (result)
		{
			if (isOnlineCoundown())
			{
				OnlineCountdownSceneController.instance.serverCommunicate.playerItem(3, health.currentHealth / health.maximumHealth);
			}
			else if (isOnlineSurvival())
			{
				OnlineSurvivalSceneController.instance.serverCommunicate.playerItem(3, health.currentHealth / health.maximumHealth);
			}
		}
		return result;
	}

	/// <summary>
	/// Without force an existing child shield blocks a new one. With force the old one is removed
	/// and a fresh shield is created for the given duration, 5 s by default. Online item code 2 is
	/// sent only when showOnlineItem is true.
	/// </summary>
	public bool addShield(bool force = false, bool showOnlineItem = true, float duration = 5f)
	{
		if (!archer.alive)
		{
			return false;
		}
		ShieldController currentShield = transform.GetComponentInChildren<ShieldController>();
		if (currentShield != null && !force)
		{
			return false;
		}
		// Removes the whole game object of each child carrying a ShieldController, not just the
		// component.
		destroyComponent(typeof(ShieldController));
		ShieldController shieldController = Object.Instantiate(shieldPrefab, transform, false);
		shieldController.transform.rotation = Quaternion.identity;
		shieldController.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 0f, 0f);
		shieldController.duration = duration;
		if (showOnlineItem && isOnlineCoundown())
		{
			OnlineCountdownSceneController.instance.serverCommunicate.playerItem(2, health.currentHealth / health.maximumHealth);
		}
		else if (showOnlineItem && isOnlineSurvival())
		{
			OnlineSurvivalSceneController.instance.serverCommunicate.playerItem(2, health.currentHealth / health.maximumHealth);
		}
		return true;
	}

	public bool addFreeze(bool force = false)
	{
		if (!archer.alive)
		{
			return false;
		}
		if (!force && freeze)
		{
			return false;
		}
		destroyComponent(typeof(FreezeElement));
		// This only spawns the freeze prefab. The freeze property itself is not set here.
		Object.Instantiate(freezePrefab.transform, transform, false);
		return true;
	}

	public bool addHealth(float numberOfHealth)
	{
		if (!archer.alive)
		{
			return false;
		}
		// Refuses at full health, so a heal pickup at full health returns false and logs nothing.
		if (health.currentHealth >= health.maximumHealth)
		{
			return false;
		}
		healthChanges.Add(HealthChangeType.buffHealth);
		health.addHealth(numberOfHealth);
		// Parented to the nearest Canvas rather than to this character. It is placed at the top
		// centre of the archer's rect and removed after 5 s.
		var healthUpAnim = Object.Instantiate(healthUpAnimation, UniGOFunc.getParent(transform, typeof(Canvas)), false);
		healthUpAnim.position =
			archer.transform.TransformPoint(new Vector2(archer.rectTransform.rect.center.x, archer.rectTransform.rect.max.y));
		Object.Destroy(healthUpAnim.gameObject, 5f);
		if (isOnlineCoundown())
		{
			OnlineCountdownSceneController.instance.serverCommunicate.playerItem(0, health.currentHealth / health.maximumHealth);
		}
		else if (isOnlineSurvival())
		{
			OnlineSurvivalSceneController.instance.serverCommunicate.playerItem(0, health.currentHealth / health.maximumHealth);
		}
		return true;
	}

	public bool superArrow()
	{
		if (!archer.alive)
		{
			return false;
		}
		// Only grants a super arrow when the archer holds none, so super arrows never stack above
		// 1 through this method.
		if (archer.superArrow > 0)
		{
			return false;
		}
		audioSource.PlayOneShot(Resources.Load<AudioClip>("Super Arrow"));
		archer.addSuperArrow(1);
		if (isOnlineCoundown())
		{
			OnlineCountdownSceneController.instance.serverCommunicate.playerItem(1, health.currentHealth / health.maximumHealth);
		}
		else if (isOnlineSurvival())
		{
			OnlineSurvivalSceneController.instance.serverCommunicate.playerItem(1, health.currentHealth / health.maximumHealth);
		}
		return true;
	}
	
	/// <summary>
	/// Finds where along CollisionVector this character was struck and spawns blood there. A hit
	/// counts only on its own non-trigger collider with a rigidbody and not on layer 9. If no such
	/// hit exists, FirstOrDefault yields a default hit with a null collider, so no blood is spawned
	/// and lastImpactInfo is cleared.
	/// </summary>
	public void beHit(float healthDamage, Vector2 CollisionPoint, Vector2 CollisionVector)
    {
		RaycastHit2D[] allHits = Physics2D.RaycastAll(
			CollisionPoint,
			CollisionVector);
		RaycastHit2D hisHit =
			allHits.Where(delegate (RaycastHit2D hit)
			{
				return hit.collider.GetComponentInParent<StickmanArcherCharacter>() == this &&
					   hit.collider.attachedRigidbody != null &&
					   !hit.collider.isTrigger &&
					   hit.collider.gameObject.layer != 9;
			}).FirstOrDefault();
		if (hisHit.collider != null)
		{
			var createdBlood = Instantiate(blood, hisHit.collider.transform, false);

			createdBlood.position = hisHit.point;
			createdBlood.rotation = Quaternion.identity;
			var bloodController = createdBlood.GetComponent<BloodController>();
			bloodController.transform.rotation = Quaternion.FromToRotation
			(
				new Vector2(1, 0),
				(archer.transform.localScale.x >= 0 ? -1 : 1) * CollisionVector);
			bloodController.duration =
				health.currentHealth - healthDamage > 0 ?
				0.12f : 0.13f;
			// Blood density scales with damage, so a 70 damage hit gives 2 * 0.5 = 1.0.
			bloodController.rateOverTimeScale = 2 * (healthDamage / 140);
			Destroy(createdBlood.gameObject, (bloodController.duration) + bloodController.lifeTime);

			// lastImpactInfo is filled before health drops. If the drop fires the death event,
			// die() then finds this hit's impact.
			lastImpactInfo = new LastImpactInfo()
			{
				Rigidbody = hisHit.collider.attachedRigidbody,
				Collider = hisHit.collider,
				Force = CollisionVector
			};
		}
		else
        {
			lastImpactInfo = null;
		}

		// This overload never counts as a headshot.
		lastHitHeadshot = false;
		healthChanges.Add(HealthChangeType.damage);
		// The hit sound plays only when the character survives. A fatal hit gets the death sound
		// from die() instead.
		if (health.currentHealth - healthDamage > 0)
		{
			beHitSoundPlay();
		}
		archer.beHit();
		health.addHealth(-healthDamage);
	}

	/// <summary>
	/// Collision-based hit. A match in x2DamageName on the collider or its parent makes it a
	/// headshot, so 40 damage becomes 120, and shows the headshot tip. A null collision counts as
	/// plain damage and clears lastImpactInfo. The stored force is the negated collision velocity.
	/// </summary>
	private void beHit(float healthDamage, Collision2D coll)
    {
		if (coll != null)
		{
			if(UniversalFunc.isExist(coll.collider.transform.name, x2DamageName) ||
				UniversalFunc.isExist(coll.collider.transform.parent.name, x2DamageName))
            {
				healthDamage *= 3;
				lastHitHeadshot = true;
				headShotTip();
				headshot = true;
				healthChanges.Add(HealthChangeType.headshot);
			}
            else
            {
				lastHitHeadshot = false;
				healthChanges.Add(HealthChangeType.damage);
			}
		}
        else
        {
			lastHitHeadshot = false;
			healthChanges.Add(HealthChangeType.damage);
		}
		if (coll != null)
		{
			lastImpactInfo = new LastImpactInfo()
			{
				Rigidbody = coll.collider.attachedRigidbody,
				Collider = coll.collider,
				Force = -UniGOFunc.collisionVelocity(coll)
			};
		}
        else
        {
			lastImpactInfo = null;
		}
		if (coll != null)
		{
			var createdBlood = Instantiate(blood, coll.collider.transform, false);
			createdBlood.position = coll.contacts[0].point;
			createdBlood.rotation = Quaternion.identity;
			var bloodController = createdBlood.GetComponent<BloodController>();
			bloodController.transform.rotation = Quaternion.FromToRotation(new Vector2(1, 0),
				(archer.transform.localScale.x >= 0 ? -1 : 1) * -UniGOFunc.collisionVelocity(coll));
			bloodController.duration = health.currentHealth - healthDamage > 0 ? 0.12f : 0.13f;
			bloodController.rateOverTimeScale = 2 * (healthDamage / 140);
			Destroy(createdBlood.gameObject, (bloodController.duration) + bloodController.lifeTime);
		}
		if (health.currentHealth - healthDamage > 0)
		{
			beHitSoundPlay();
		}
		archer.beHit();
		health.addHealth(-healthDamage);
	}

	public void headShotTip()
	{
		// Placed 30 units outside this rect at its top edge, on the left when the archer's x scale
		// is negative and on the right otherwise.
		Transform headShotTip = Object.Instantiate(headShotPrefab, transform, false);
		var rec = GetComponent<RectTransform>();
		if (archer.transform.localScale.x < 0)
		{
			headShotTip.position = rec.TransformPoint
			(new Vector2(rec.rect.min.x - 30, rec.rect.max.y));
		}
		else
		{
			headShotTip.position = rec.TransformPoint(new Vector2(rec.rect.max.x + 30, rec.rect.max.y));
		}
		if (LvLSelectManager.IsLvLMode())
		{
			// In level mode only headshots on characters without IsMine add to the LvLManager
			// headshot counter.
			if (IsMine)
			{
				Debug.Log("233333333333+false");
			}
			else
			{
				LvLManager.HeadShoot++; 
				Debug.Log("233333333333+true");
			}
		}
	}

	public class LastImpactInfo
	{
		public Rigidbody2D Rigidbody;
		public Collider2D Collider;
		public Vector2 Force;
	}

	[System.NonSerialized]
	public bool lastHitHeadshot;
	public LastImpactInfo lastImpactInfo;
	public void die()
	{
		destroyComponent(typeof(ShieldController));
		destroyComponent(typeof(FreezeElement));

		if (lastImpactInfo != null)
		{
			Rigidbody2D beHitRigidbody = lastImpactInfo.Rigidbody;
			Vector2 beHitPoint = lastImpactInfo.Collider.transform.TransformPoint(
				lastImpactInfo.Collider.GetComponent<RectTransform>().rect.center);
			float beHitPointY =
				(archer.transform.InverseTransformPoint(beHitPoint).y - archer.rectTransform.rect.min.y)
				/ (archer.rectTransform.rect.max.y - archer.rectTransform.rect.min.y);
			
			// The knockback force is the stored force lifted by 50 upward, then scaled by a random
			// 1.0 to 1.7. A force of (100,0) with a scale of 1.5 becomes (150,75). Without a
			// stored impact a fixed (50,50) with no rigidbody is used.
			var forceVector = (Random.Range(1.0f, 1.7f)) * (lastImpactInfo.Force * 1 + new Vector2(0, 50));
			die(beHitRigidbody, forceVector);
		}
		else
		{
			die(null, new Vector2(50, 50));
		}
	}

	public bool IsMine;
	/// <summary>
	/// Does nothing if the archer is already dead. An immortal character is set back to alive
	/// instead of dying, yet onDie is still raised in both cases.
	/// </summary>
	public void die(Rigidbody2D beHitRigidbody, Vector2 force)
	{
		if (!archer.alive)
		{
			return;
		}
		if (!immortal)
		{
			stopMove();
			beHitSoundPlay(true);

			// Passing true also enables breakout pieces on inactive children.
			foreach (var item in GetComponentsInChildren<ObjectBreakout>(true))
			{
				item.enabled = true;
			}
			archer.StopAllCoroutines();
			archer.CancelInvoke();
			archer.die(beHitRigidbody, force);

			// Lowers health by its full maximum after the archer has died.
			health.addHealth(-health.maximumHealth);
			if (dieforCoin && PlayingSceneController.playing && !LvLSelectManager.IsLvLMode())
			{
				CoinTakeController CTC = Object.Instantiate(coinTakePrefab.transform, UniGOFunc.getParent(transform, typeof(Canvas)), false)
					.GetComponent<CoinTakeController>();
				// The coin pickup appears 35 units above the archer's top centre, parented to the
				// nearest Canvas.
				CTC.transform.position = archer.rectTransform
					.TransformPoint(new Vector2(archer.rectTransform.rect.center.x, archer.rectTransform.rect.max.y) + new Vector2(0, 35));
				if (lastHitHeadshot)
                {
					CTC.cost = 15;
				}
				else
				{
					CTC.cost = 10;
				}
			}

			if (destroyDelay >= 0)
			{
				Destroy(transform.gameObject, destroyDelay);
			}
		}
		else
        {
			archer.alive = true;
        }

		onDie.Invoke();
	}

	void destroyComponent(System.Type type)
	{
		foreach (Component component in transform.GetComponentsInChildren(type))
		{
			Destroy(component.gameObject);
		}
	}

	/// <summary>
	/// Removes the movement and tween components on this object only, not on its children, so the
	/// body stops drifting after death.
	/// </summary>
	void stopMove()
	{
		foreach (MovableObject movableObject in GetComponents<MovableObject>())
		{
			Destroy(movableObject);
		}
		foreach (iTween tween in GetComponents<iTween>())
		{
			Destroy(tween);
		}
	}

	/// <summary>
	/// Disables the archer's animator while frozen. Each set raises onFreeze or onUnfreeze even if
	/// the value did not change.
	/// </summary>
	public bool freeze
	{
		get
		{
			return _freeze;
		}
		set
		{
			archer.anim.enabled = !value;
			if (value)
			{
				onFreeze.Invoke();
			}
			else
			{
				onUnfreeze.Invoke();
			}
			_freeze = value;
		}
	}

	/// <summary>
	/// Runs the impact-based die() path.
	/// </summary>
	private void xv()
	{
		die();
	}
}

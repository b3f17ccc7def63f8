using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The archer's body: aims the bow, fires the weapon's projectiles once the last shot has loaded,
/// carries a loaded super arrow, plays the hit and idle animations and goes limp on death.
/// </summary>
public class StickmanArcherController : MonoBehaviour
{
	[Serializable]
	public class ArrowTriggerEvent : UnityEvent<GameObject, Collider2D> { }

	/// <summary>
	/// Raised when one of this archer's projectiles passes through a trigger, such as an item.
	/// </summary>
	public ArrowTriggerEvent onArrowTriggerEnter = new ArrowTriggerEvent();
	/// <summary>
	/// Raised on each hit of this archer's projectiles on another fighter, which becomes the rival.
	/// </summary>
	public UnityEvent OnApplySkill = new UnityEvent();
	public WeaponGenerator weapon;
	/// <summary>
	/// Seconds after a shot before the next one can leave.
	/// </summary>
	public float arrowLoadingTime = 0.3f;
	/// <summary>
	/// A super shot fires this many projectiles, each doing superArrowDamage times the damage.
	/// </summary>
	public int superArrowNumber = 2;
	public float superArrowDamage = 1f;

	[NonSerialized]
	public bool alive = true;
	[NonSerialized]
	public Animator anim;
	[NonSerialized]
	public int superArrow;
	[NonSerialized]
	public StickmanArcherCharacter rival;
	bool loaded = true;

	public RectTransform rectTransform
	{
		get
		{
			return (RectTransform)transform;
		}
	}

	void Awake()
	{
		anim = GetComponent<Animator>();
	}

	/// <summary>
	/// Poses the bow: pull and angle run from 0 to 1, and -1 leaves that one as it is.
	/// </summary>
	public void bowling(float pull, float angle)
	{
		if (pull >= 0)
		{
			anim.SetFloat("Pull", pull);
		}
		if (angle >= 0)
		{
			anim.SetFloat("Angle", angle);
		}
	}

	/// <summary>
	/// Fires at angle (degrees, world space) when loaded. With a target the speed is worked out so
	/// the projectile falls through it; with none (NaN) the force is the speed. A loaded super arrow
	/// makes this shot a super shot.
	/// </summary>
	public void shot(float force, float angle, Vector2 target)
	{
		if (!alive || !loaded)
		{
			return;
		}
		loaded = false;
		Invoke("loadArrow", arrowLoadingTime);
		bool super = superArrow > 0;
		int count = 1;
		if (super)
		{
			superArrow--;
			count = superArrowNumber;
		}
		for (int i = 0; i < count; i++)
		{
			// Extra projectiles of a super shot spread 5 degrees apart around the aim.
			float a = angle + (i - (count - 1) / 2f) * 5f;
			RectTransform arrow = Instantiate(weapon.arrowPrefab, UniGOFunc.getParent(transform, typeof(Canvas)), false);
			arrow.position = weapon.rectTransform.position;
			arrow.rotation = Quaternion.Euler(0, 0, a + weapon.angleOffset);
			arrow.gameObject.layer = gameObject.layer;
			ArrowController controller = arrow.GetComponent<ArrowController>();
			controller.shooter = this;
			if (super)
			{
				controller.damage *= superArrowDamage;
			}
			Rigidbody2D body = arrow.GetComponent<Rigidbody2D>();
			Vector2 direction = new Vector2(Mathf.Cos(a * Mathf.Deg2Rad), Mathf.Sin(a * Mathf.Deg2Rad));
			Vector2 aimed = AutomaticStickmanController.getForceByVector(direction, target - (Vector2)arrow.position, Physics2D.gravity * body.gravityScale);
			body.velocity = float.IsNaN(aimed.x) || float.IsInfinity(aimed.x) ? direction * force : aimed;
		}
		anim.SetTrigger("Shot");
		bowling(0, -1);
	}

	void loadArrow()
	{
		loaded = true;
	}

	public void addSuperArrow(int number)
	{
		superArrow += number;
	}

	public void beHit()
	{
		anim.SetTrigger("BeHit");
	}

	public void idle()
	{
		anim.Play("Idle");
	}

	/// <summary>
	/// Stops the animation so the body falls (its parts break out on their own), slackens the bow
	/// string and gives the part hit (else the body) the force.
	/// </summary>
	public void die(Rigidbody2D hitBody, Vector2 force)
	{
		alive = false;
		anim.enabled = false;
		foreach (LineDrawer bowString in GetComponentsInChildren<LineDrawer>())
		{
			bowString.reset();
		}
		if (hitBody == null)
		{
			hitBody = GetComponent<Rigidbody2D>();
		}
		if (hitBody != null)
		{
			hitBody.AddForce(force, ForceMode2D.Impulse);
		}
	}
}

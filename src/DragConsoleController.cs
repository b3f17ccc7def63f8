using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// The player's aiming pad: dragging back pulls the bow (the longer the drag, the stronger the
/// shot) and aims opposite the drag within the archer's angles; letting go shoots. The player's
/// death is passed on through onDie.
/// </summary>
public class DragConsoleController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public StickmanUpdater stickmanUpdater;
	public UnityEvent onDie = new UnityEvent();
	/// <summary>
	/// Drag length of a full pull.
	/// </summary>
	public float maxDragDistance = 200;
	public float minForce = 200;
	public float maxForce = 400;
	public float minimumAngle = -50.1f;
	public float maximumAngle = 49.9f;
	Vector2 dragStart;
	float force;
	float angle;

	void Awake()
	{
		stickmanUpdater.onDie.AddListener(onDie.Invoke);
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		dragStart = eventData.position;
	}

	public void OnDrag(PointerEventData eventData)
	{
		StickmanArcherController archer = stickmanUpdater.stickman.archer;
		Vector2 drag = dragStart - eventData.position;
		// A mirrored archer faces left, so its angles are mirrored about 90 degrees.
		bool mirrored = archer.transform.lossyScale.x < 0;
		float pull = Mathf.Clamp01(drag.magnitude / maxDragDistance);
		float ownAngle = Mathf.Clamp(Mathf.Atan2(drag.y, mirrored ? -drag.x : drag.x) * Mathf.Rad2Deg, minimumAngle, maximumAngle);
		force = minForce + pull * maxForce;
		angle = mirrored ? 180 - ownAngle : ownAngle;
		archer.bowling(pull, Mathf.InverseLerp(minimumAngle, maximumAngle, ownAngle));
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		stickmanUpdater.stickman.archer.shot(force, angle, new Vector2(float.NaN, float.NaN));
	}
}

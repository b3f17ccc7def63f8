using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Tutorial step: shoot the bomb next to the enemy. The step is done when the bomb goes off.
/// </summary>
public class BoomGuideController : MonoBehaviour
{
	public BoomController boom;
	public UnityEvent onGuideCompleted = new UnityEvent();

	void Start()
	{
		boom.onExplode.AddListener(onGuideCompleted.Invoke);
	}
}

using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Tutorial step: aim and shoot. The target spawner inside this step (a guide spawner, whose
/// archers do not shoot) starts with the step; the step is done when its archer falls.
/// </summary>
public class AimingGuideController : MonoBehaviour
{
	public AutomaticSpawnController target;
	public UnityEvent onGuideCompleted = new UnityEvent();

	void Start()
	{
		target.onAStickmanDie.AddListener(onGuideCompleted.Invoke);
	}
}

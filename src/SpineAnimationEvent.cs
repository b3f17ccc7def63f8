using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Forwards the Spine animation state's start, complete and end events to UnityEvents that can be
/// set up in the Inspector.
/// </summary>
public class SpineAnimationEvent : MonoBehaviour
{
    public Spine.Unity.SkeletonAnimation Anim;

    public UnityEvent OnAnimationStart = new UnityEvent();

    public UnityEvent OnAnimationComplete = new UnityEvent();

    public UnityEvent OnAnimationFinish = new UnityEvent();

    public bool UseTimeScale = true;

    void Awake()
    {
        // Set in Awake so it applies before the first update.
        Anim.UseTimeScale = UseTimeScale;
    }

    void Start()
    {
        Anim.AnimationState.Start += (trackEntry) =>
        {
            OnAnimationStart.Invoke();
        };

        // Complete fires each time an entry finishes a playthrough, including every loop. End
        // fires when the entry is removed or replaced.
        Anim.AnimationState.Complete += (trackEntry) =>
        {
            OnAnimationComplete.Invoke();
        };

        Anim.AnimationState.End += (trackEntry) =>
        {
            OnAnimationFinish.Invoke();
        };
    }
}

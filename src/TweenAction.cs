using System;
using UnityEngine;

/// <summary>
/// Drives a value from fromTo.x to fromTo.y over a duration, calling onValue each frame; at the
/// end it sends fromTo.y, calls onFinish and removes itself. Several may run on one GameObject.
/// </summary>
public class TweenAction : MonoBehaviour
{
    Action<float> onValue;
    Vector2 fromTo;
    float duration;
    AnimationCurve curve;
    bool unscaled;
    float elapsed;

    /// <summary>
    /// The most time one frame may add; a long frame (a hitch) then slows the tween instead of
    /// making it jump.
    /// </summary>
    public float clampDeltaTime = float.MaxValue;
    public Action onFinish;
    /// <summary>
    /// Called however the tween ends: finished or destroyed early.
    /// </summary>
    public Action onDestroy;

    /// <summary>
    /// curve maps the elapsed part (0 to 1) to the blend between x and y; none is linear. A
    /// duration of 0 ends in the first frame.
    /// </summary>
    public static TweenAction addTweenAction(GameObject target, Action<float> onValue, Vector2 fromTo, float duration, AnimationCurve curve = null)
    {
        TweenAction action = target.AddComponent<TweenAction>();
        action.onValue = onValue;
        action.fromTo = fromTo;
        action.duration = duration;
        action.curve = curve;
        return action;
    }

    /// <summary>
    /// With true, the tween runs on real time, so it goes on while the game is paused.
    /// </summary>
    public TweenAction ignoreTimeScale(bool ignore)
    {
        unscaled = ignore;
        return this;
    }

    void Update()
    {
        elapsed += Mathf.Min(unscaled ? Time.unscaledDeltaTime : Time.deltaTime, clampDeltaTime);
        float t = duration > 0 ? Mathf.Min(1, elapsed / duration) : 1;
        onValue(t >= 1 ? fromTo.y : Mathf.LerpUnclamped(fromTo.x, fromTo.y, curve != null ? curve.Evaluate(t) : t));
        if (t >= 1)
        {
            if (onFinish != null)
            {
                onFinish();
            }
            Destroy(this);
        }
    }

    void OnDestroy()
    {
        if (onDestroy != null)
        {
            onDestroy();
        }
    }
}

/*
 * Animates a silk particle effect from StartPosition toward a point on a target transform and
 * raises OnFinish when the tween ends. Its three non-serialized fields must be set by the spawner
 * before Start runs.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SpiderSilkController : MonoBehaviour
{
    public float duration;

    [NonSerialized]
    public Vector3 StartPosition;
    [NonSerialized]
    public Vector3 DestinationLocalPosition;
    [NonSerialized]
    public Transform Destination;

    public ParticleSystem Silk;

    public UnityEvent OnFinish = new UnityEvent();

    // Use this for initialization
    void Start()
    {
        Silk.transform.position = StartPosition;

        Silk.Play();
        TweenAction tween = TweenAction.addTweenAction(gameObject, delegate (float value)
        {
            // The endpoint is recomputed on every tick from the destination's local point, so the
            // silk follows a target that moves during the tween.
            Silk.transform.position = Vector3.Lerp(StartPosition, Destination.transform.TransformPoint(DestinationLocalPosition), value);
        }, new Vector2(0, 1), duration);

        tween.onFinish = delegate
        {
            OnFinish.Invoke();
        };
    }

}

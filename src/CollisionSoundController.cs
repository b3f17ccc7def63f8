/*
 * Plays a clip on 2D collisions, with volume scaled by impact speed and at most one sound per
 * MinimumSoundPeriod.
 */
using UnityEngine;

public class CollisionSoundController : MonoBehaviour
{
    public AudioSource AudioSource;
    public AudioClip Clip;
    public Vector2 ImpactVelocityRange;
    public float MinimumSoundPeriod;

    private float LastSoundTime;
    
    void Start()
    {
    }
    
    void OnCollisionEnter2D(Collision2D collision)
    {
		// Uses real time, so the throttle ignores the time scale.
		if (Time.realtimeSinceStartup - LastSoundTime > MinimumSoundPeriod)
		{
            LastSoundTime = Time.realtimeSinceStartup;
            float ImpactSpeed = collision.relativeVelocity.magnitude;
            // Maps speed linearly into ImpactVelocityRange and clamps it; with a range of (2, 10),
            // a speed of 6 gives 0.5, and any speed of 2 or less is silent.
            float Intensity = Mathf.Clamp((ImpactSpeed - ImpactVelocityRange.x) / (ImpactVelocityRange.y - ImpactVelocityRange.x), 0f, 1f);

            AudioSource.PlayOneShot(Clip, Intensity);         
        }
    }
}

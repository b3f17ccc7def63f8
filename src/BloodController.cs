/*
 * Plays a one-off blood particle burst and then destroys its GameObject. Spawning code sets angle,
 * duration, lifeTime and rateOverTimeScale before Start reads them. Start configures the child
 * particle system, aims it and schedules removal once the last particles can have expired.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BloodController : MonoBehaviour
{
    [System.NonSerialized]
    public float angle;

    private ParticleSystem particle;

    [System.NonSerialized]
    public float duration = 1f;

    [System.NonSerialized]
    public float lifeTime = 5f;

    [System.NonSerialized]
    public float rateOverTimeScale = 1f;

    void Start()
    {
        particle = transform.Find("BloodParticleSystem").GetComponent<ParticleSystem>();
        // The system is stopped first because Unity rejects changing main.duration while it plays.
        particle.Stop();

        var emission = particle.emission;
        // Scales only the constant emission rate; a curve-based rate would be replaced by its
        // constant.
        emission.rateOverTime = emission.rateOverTime.constant * rateOverTimeScale;

        var main = particle.main;
        main.duration = duration;
        main.startLifetime = lifeTime;

        // Tilts the emitter by -angle around x while keeping its current y and z rotation.
        particle.transform.rotation = Quaternion.Euler(-angle, particle.transform.eulerAngles.y, particle.transform.eulerAngles.z);
        particle.Play();

        // Waits for emission plus one particle lifetime, 6 s with the defaults, so the last
        // particles finish before removal.
        StartCoroutine(autoDestroy(duration + lifeTime));
    }

    private IEnumerator autoDestroy(float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(gameObject);
    }

    private void enableCollision(bool enable)
    {
        var collition = particle.collision;
        collition.enabled = false;
    }
}

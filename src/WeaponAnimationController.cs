/*
 * Public hooks that play or stop every particle system under this object, inactive ones included,
 * and erase the points of its trail renderers.
 */
using UnityEngine;

public class WeaponAnimationController : MonoBehaviour
{
	void Start()
	{

	}

	public void StartParticle()
	{
		ParticleSystem[] ps = GetComponentsInChildren<ParticleSystem>(true);
		foreach (ParticleSystem p in ps)
		{
			p.Play();
		}
	}

	public void StopParticle()
	{
		ParticleSystem[] ps = GetComponentsInChildren<ParticleSystem>(true);
		foreach (ParticleSystem p in ps)
		{
			p.Stop();
		}
	}

	public void StopTrail()
	{
		TrailRenderer[] trails = GetComponentsInChildren<TrailRenderer>(true);
		foreach (TrailRenderer trail in trails)
		{
			trail.Clear();
		}
	}
}

/*
 * Detaches every particle system on this object and its children so each keeps playing in world
 * space, and destroys each one LifeTime seconds later.
 */
using UnityEngine;

public class ParticlesToWorldspace : MonoBehaviour {

	public float LifeTime;
	// Use this for initialization
	void Start () {
		
	}
	public void ReleaseParticles(){
		foreach(ParticleSystem ps in this.GetComponentsInChildren<ParticleSystem>()){
			ps.transform.SetParent(null);
			Destroy(ps.gameObject, LifeTime);	
		}
	}
}

/*
 * Destroys a non-looping particle object after its duration plus an extra delay; looping systems
 * are left alone.
 */
using UnityEngine;

public class ParticleAutoDestruct : MonoBehaviour {
	private ParticleSystem particle;
	public float additionalDestructionDelay;
	
	void Start () {
		particle = GetComponent<ParticleSystem>();
		if(particle.loop == false) {	
			Destroy(gameObject, particle.duration + additionalDestructionDelay);
		}
	}
}

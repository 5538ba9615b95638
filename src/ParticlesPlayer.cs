/*
 * Drives one particle system: an instant burst of count particles (10 by default), or looping
 * emission until stopped.
 */
using UnityEngine;

public class ParticlesPlayer : MonoBehaviour {

	public ParticleSystem particles;

	public void ShowParticles(int count=10) {
		particles.Emit(count);
	}
	
	public void StartContinuousEmission() {
		particles.loop = true;
		particles.Play();
	}
	
	public void StopEmission() {
		particles.loop = false;
		particles.Stop();
	}
	
	
}

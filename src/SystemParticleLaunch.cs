/*
 * Plays or stops a referenced ParticleSystem, acting only when its playing state differs from the
 * one requested.
 */
using UnityEngine;

public class SystemParticleLaunch : MonoBehaviour {

    public ParticleSystem particleSystem;
	
    public void PlayParticleSystem()
    {
        if(!particleSystem.isPlaying)
            particleSystem.Play();
    }

    public void StopParticleSystem()
    {
        if (particleSystem.isPlaying)
            particleSystem.Stop();
    }
}

/*
 * Plays the particle system delay seconds after a hit; Reset stops it.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class MonsterEffect_PlayParticleSytem : MonsterEffect_Absctract {    
    
    ParticleSystem part;

    void Start()
    {       
        part = GetComponent<ParticleSystem>();
        
    }


    public override void Hit(Vector3 hitPos)
    {
        Invoke("PlayParticleSystem", delay);
    }

    public override void Reset()
    {
                    
        // Emission halts, but particles already alive play out under the default stop behavior.
        part.Stop();
    }


    private void PlayParticleSystem()
    {
        part.Play();
    }

}

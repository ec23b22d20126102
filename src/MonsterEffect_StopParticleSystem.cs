/*
 * Stops the particle system delay seconds after a hit; Reset leaves the system as it is, so it is
 * not restarted.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class MonsterEffect_StopParticleSystem : MonsterEffect_Absctract {    
    
    ParticleSystem part;

    void Start()
    {       
        part = GetComponent<ParticleSystem>();
        
    }
	
	void Update () {
		
	}


    public override void Hit(Vector3 hitPos)
    {
        Invoke("StopSystem", delay);
    }

    public override void Reset()
    {

    }

    private void StopSystem()
    {
        part.Stop();
    }
}

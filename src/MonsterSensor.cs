/*
 * Turns a trigger sphere into a timed spawn window for the MonsterSpawners beneath it: the first
 * entry starts each spawner with autoSpawn on, and EndSpawn turns autoSpawn off after
 * spawnDuration. Init re-arms the sphere and spawners.
 */
using UnityEngine;
using DG.Tweening;

public class MonsterSensor : MonoBehaviour
{

    private MonsterSpawner[] spawners;

    public float spawnDuration = 10f;

    public MonsterSpawner[] GetSpawners()
    {
        return spawners;
    }

    void OnTriggerEnter(Collider other)
    {
        // Disabled first so later entries cannot restart the window until Init.
        GetComponent<SphereCollider>().enabled=false;
        // The id is shared by every sensor, so Stop on any one also kills other sensors' pending
        // EndSpawn.
        DOVirtual.DelayedCall(spawnDuration, EndSpawn).SetId("endSpawn");
        foreach (MonsterSpawner m in spawners)
        {
            m.autoSpawn = true;
            m.Spawn();
        }
    }

    private void EndSpawn()
    {
        foreach (MonsterSpawner m in spawners)
        {
            m.autoSpawn = false;
        }
    }

	// Use this for initialization
	void Start () 
	{		
		spawners = GetComponentsInChildren<MonsterSpawner>();
	}
    public void Init()
    {
        GetComponent<SphereCollider>().enabled = true;
        foreach (MonsterSpawner m in spawners)
        {
            m.Init();
        }
    }

    /// <summary>
    /// Stops spawners immediately and drops a pending EndSpawn call, so it cannot cut short the
    /// next spawn window.
    /// </summary>
    public void Stop()
    {
        DOTween.Kill("endSpawn");
        foreach (MonsterSpawner m in spawners)
        {
            m.autoSpawn = false;
            m.Stop();

        }
        
    }

}

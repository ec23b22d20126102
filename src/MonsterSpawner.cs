/*
 * Spawns pooled monsters at this object's origin, optionally on a self-repeating random timer, and
 * can mark new and live monsters as having spotted the player. The pool must be filled, by Init or
 * by the pool's autoOccupy, before Spawn gets any objects.
 */
using UnityEngine;
using DG.Tweening;

public class MonsterSpawner : MonoBehaviour {

	public WaypointSystem waypointSystem;

	public ObjectPool pool;

	public bool autoSpawn;
	public float autoSpawnMinDelay;
	public float autoSpawnRandomAddedDelay;

	private int myInstanceId;

	public bool playerSpotted = false;

	void Start() {
		// Random tween id shared by all of this spawner's delayed Spawn calls, so Stop can kill
		// just these.
		myInstanceId = Mathf.RoundToInt(Random.value * 999999);
		if (autoSpawn) {
			// Delay is autoSpawnMinDelay plus up to autoSpawnRandomAddedDelay; e.g. 2 and 3 with
			// Random.value 0.5 gives 3.5 s.
			DOVirtual.DelayedCall(autoSpawnMinDelay + Random.value * autoSpawnRandomAddedDelay, Spawn, true).SetId<Tween>(myInstanceId);
		}
	}

	public void Init() {
		pool.Occupy ();
	}

	public void Spawn() {
		GameObject go = pool.GetPooledObject();
		if (go != null) {
			MonsterBrain brain = go.GetComponent<MonsterBrain>();
			brain.waypointSystem = waypointSystem;
			if (playerSpotted) SetPlayerSpotted(brain);

			go.transform.parent = transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.SetActive(true);
		}
		if (autoSpawn) {
			// Each Spawn schedules the next one, so auto spawning goes on until Stop kills the id.
			DOVirtual.DelayedCall(autoSpawnMinDelay + Random.value * autoSpawnRandomAddedDelay, Spawn, true).SetId<Tween>(myInstanceId);
		}
	}

	public void TellAllActiveMonstersPlayerSpotted() {
		foreach (GameObject go in pool.GetActiveInHierarchy()) {
			SetPlayerSpotted(go.GetComponent<MonsterBrain>());
		}
	}

	private void SetPlayerSpotted(MonsterBrain brain) {
		brain.playerSpotted = true;
		brain.startState = MonsterBrain.MonsterState.CHARGING;
	}

	public int TotalSpawned() {
		// Counts the monsters that are active now, not a running total.
		return pool.GetActiveInHierarchy().Count;
	}

	public void Stop() {
		DOTween.Kill(myInstanceId);
		pool.Clear ();
	}

	/// <summary>
	/// Unlike Stop, this only deactivates monsters, so they stay in the pool for reuse.
	/// </summary>
	public void Cleanup() {
		foreach (GameObject go in pool.GetActiveInHierarchy()) {
			go.SetActive(false);
		}
	}
}

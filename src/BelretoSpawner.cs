using UnityEngine;

/// <summary>
/// Places one chip from its pool on each spawn point and makes them whole again on every Reset.
/// </summary>
public class BelretoSpawner : MonoBehaviour {

	public ObjectPool pool;
	public Transform[] spawnPoints;

	SpawnedBelreto[] chips;

	public void Reset() {
		// The chips are taken from the pool once, on the first Reset, after the pool has started.
		if (chips == null) {
			pool.Occupy();
			chips = new SpawnedBelreto[spawnPoints.Length];
			for (int i = 0; i < spawnPoints.Length; i++) {
				GameObject go = pool.GetPooledObject();
				go.transform.parent = spawnPoints[i];
				go.transform.localPosition = Vector3.zero;
				go.transform.localRotation = Quaternion.identity;
				chips[i] = go.GetComponent<SpawnedBelreto>();
			}
		}
		foreach (SpawnedBelreto chip in chips) {
			// Reset before enabling: Reset kills the chip's tweens, and OnEnable starts its grow.
			chip.gameObject.SetActive(false);
			chip.Reset();
			chip.gameObject.SetActive(true);
		}
	}
}

/*
 * Opens the linked BigAnus once when something enters its trigger, and turns the sphere collider
 * off until Reset re-arms it and closes the anus fast.
 */
using UnityEngine;

public class AnusSensor : MonoBehaviour {

	public BigAnus anus;

	private bool triggered = false;

	void OnTriggerEnter(Collider other) {
		if (triggered) {
			return;
		}
		triggered = true;
		GetComponent<SphereCollider> ().enabled = false;
		anus.Open(1f);
	}
	// Use this for initialization
	void Start () {
		
	}

	public void Reset() {
		triggered = false;
		GetComponent<SphereCollider>().enabled = true;
		anus.Close(10f);
	}
}

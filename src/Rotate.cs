using UnityEngine;

/// <summary>
/// Spins its object about its own up axis at speed degrees a second.
/// </summary>
public class Rotate : MonoBehaviour {

	public float speed;

	void Update() {
		transform.Rotate(Vector3.up, speed * Time.deltaTime);
	}
}

using UnityEngine;

/// <summary>
/// Debug walking: W, A, S and D move the rig along its own axes while this is enabled.
/// </summary>
public class SimpleMove : MonoBehaviour {

	public float speed = 2f;

	void Update() {
		Vector3 move = Vector3.zero;
		if (Input.GetKey(KeyCode.W)) move += Vector3.forward;
		if (Input.GetKey(KeyCode.S)) move -= Vector3.forward;
		if (Input.GetKey(KeyCode.A)) move += Vector3.left;
		if (Input.GetKey(KeyCode.D)) move += Vector3.right;
		transform.Translate(move * speed * Time.deltaTime);
	}
}

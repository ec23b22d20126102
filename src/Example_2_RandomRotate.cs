/*
 * Spins the object about its forward axis, rotateSpeed degrees per second.
 */
using UnityEngine;

public class Example_2_RandomRotate : MonoBehaviour 
{
	public float rotateSpeed = 3f;

	void Update () 
	{
		transform.Rotate (Vector3.forward, Time.deltaTime * rotateSpeed);
	}
}

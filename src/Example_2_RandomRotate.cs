using UnityEngine;

public class Example_2_RandomRotate : MonoBehaviour 
{
	public float rotateSpeed = 3f;

	void Update () 
	{
		// Spins about local Z at rotateSpeed degrees per second; 3 gives one full turn every 120
		// seconds.
		transform.Rotate (new Vector3(0f,0f,1f), Time.deltaTime * rotateSpeed);
	}
}

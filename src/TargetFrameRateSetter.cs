using UnityEngine;

public class TargetFrameRateSetter : MonoBehaviour {
	[SerializeField]
	int targetFrameRate = 90;
	// Use this for initialization
	void Start () {
		// Set once at start; defaults to 90 frames per second.
		Application.targetFrameRate = targetFrameRate;
	}
}

using UnityEngine;

public class UpdatePlayerRef : MonoBehaviour {
	private Transform playerRef;
	private Vector3 headPos;
	// Use this for initialization
	void Start () {
		playerRef = transform.FindChild("PlayerRef");
	}
	
	// Update is called once per frame
	void Update () {
		headPos = MainController.instance.GetActiveCameraTransform().localPosition;
		// Drop height so the reference follows the head across the floor only.
		headPos.y = 0;
		playerRef.localPosition = headPos;
	}
}

/*
 * On start, grows the object from zero to full scale over 0.2 s and turns it to face the object
 * named "Camera (head)".
 */
using UnityEngine;
using DG.Tweening;

public class TargetBehavior : MonoBehaviour {
	GameObject player;
	// Use this for initialization
	void Start () {
		player = GameObject.Find("Camera (head)");
		transform.localScale = Vector3.zero;
		
		transform.DOScale(Vector3.one,0.2f);
		transform.LookAt(player.transform);
	
	}
}

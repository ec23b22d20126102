/*
 * When a collider tagged Player enters, sends that object OnHitPendulum with the world position of
 * this object's BoxCollider center.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;

public class PendulumTrigger : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter(Collider other) {
		// SendMessage with default options expects a component on the player to handle
		// OnHitPendulum.
		if (other.tag == "Player") {
			other.gameObject.SendMessage("OnHitPendulum", 
				transform.TransformPoint(GetComponent<BoxCollider>().center)
			);
		}
	}
}

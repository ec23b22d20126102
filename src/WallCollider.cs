using UnityEngine;


public class WallCollider : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

	/// <summary>
	/// The first contact with the player sends the hit, once a collision however many contacts it
	/// has.
	/// </summary>
	void OnCollisionEnter(Collision col) {
		foreach (ContactPoint contact in col.contacts) {
			if (contact.otherCollider.tag == "Player") {
				contact.otherCollider.gameObject.SendMessage ("OnHitWall", contact.point);
				break;
			}
		}
	}	
	
}

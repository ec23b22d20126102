using UnityEngine;


public class WallCollider : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

	/// <summary>
	/// Every contact with the player sends a hit, so one collision with several contacts applies
	/// the hit more than once.
	/// </summary>
	void OnCollisionEnter(Collision col) {
		foreach (ContactPoint contact in col.contacts) {
			if (contact.otherCollider.tag == "Player") {
				contact.otherCollider.gameObject.SendMessage ("OnHitWall", contact.point);
			}
		}
	}	
	
}

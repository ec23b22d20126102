/*
 * Each frame places this object at the target's position plus a world-space offset and eases its
 * rotation toward the target's rotation turned by angle. It does nothing while target is null.
 */
using UnityEngine;

public class FollowOrientation : MonoBehaviour {
    public Vector3 offset;
    public Vector3 angle;
    public Transform target;

    Quaternion targetRot;

    public float smoothing = 0.2f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if(target == null)
        {
            return;
        }
        transform.position = target.position + offset;
        targetRot = target.rotation* Quaternion.Euler(angle);
        // A smoothing of 0.2 closes a fifth of the remaining rotation each frame.
        transform.rotation = Quaternion.Lerp(transform.rotation, targetRot, smoothing);
	}
}

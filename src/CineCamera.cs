/*
 * Records a camera mount's world pose at Start and disables its Camera, and Reset restores that
 * pose.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent( typeof( Camera ) )]
public class CineCamera : MonoBehaviour
{
	Vector3 basePos;
	Quaternion baseRot;
	public DOTweenPath path
	{
		// Looked up on every access, so it is null when the object has no DOTweenPath.
		get{ return GetComponent< DOTweenPath >(); }
	}

	void Start () 
	{
		basePos = this.transform.position;
		baseRot = this.transform.rotation;
		GetComponent< Camera >().enabled = false;
	}

	public void Reset()
	{
		this.transform.position = basePos;
		this.transform.rotation = baseRot;
	}
}

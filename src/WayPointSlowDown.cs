/*
 * Changes a DOTweenPath's speed at chosen waypoints: on each waypoint change, the path's timeScale
 * eases over 0.1 s to slowSpeed if the index is in slowNodes, otherwise back to 1. Example:
 * slowNodes {2} with slowSpeed 0.5 halves the speed from waypoint 2.
 */
using UnityEngine;

using DG.Tweening;  


public class WayPointSlowDown : MonoBehaviour {

	public float slowSpeed = 0.5f;
	float transitionDuration = 0.1f;
	DOTweenPath path;

	Tween tweener;
	public int[] slowNodes;

	// Use this for initialization
	void Start () {

		path = GetComponent<DOTweenPath> ();
		path.tween.OnWaypointChange (WaypointSpeed);
	}

	void WaypointSpeed(int wp)
	{
		foreach (int node in slowNodes) {
			if(wp == node)
			{
				// case current node is same as slow down node
				tweener = DOTween.To (()=> path.tween.timeScale, x => path.tween.timeScale = x, slowSpeed, transitionDuration).SetEase(Ease.Linear);
				return;
			}
		}
		tweener = DOTween.To (()=> path.tween.timeScale, x => path.tween.timeScale = x, 1f, transitionDuration).SetEase(Ease.Linear);
		return;
	}
}

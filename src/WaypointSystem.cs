/*
 * Holds the Transforms under this object as waypoints and picks among them by index, by distance
 * or at random.
 */
using UnityEngine;


public class WaypointSystem : MonoBehaviour {

	/// <summary>
	/// Filled by GetComponentsInChildren, which includes this object's own Transform; the code
	/// treats index 0 as that root, so picks and wraps start at 1.
	/// </summary>
	Transform[] waypoints;
	public Transform first;

	void OnEnable () {
		print ("start waypoints");
		waypoints = GetComponentsInChildren<Transform> ();
	}

	public int GetNextIndex(int index)
	{
		index++;
		// Wraps past the end to 1, skipping the root at 0. Example: with 5 entries, index 4
		// becomes 1.
		if (index >= waypoints.Length)
			index = 1;
		
		return index;
	}

	public Transform GetIndexed (int index)
	{
		return waypoints [index];
	}

	public Transform GetClosest(Transform from, Transform avoid = null)
	{
		print ("requesting waypoints");

		float tDist;
		float minDist = 9000000;
		Transform pickedPoint = waypoints[0];

		// Skips avoid and this object itself; if nothing else remains, waypoints[0] is returned.
		foreach (Transform point in waypoints) {
			if(point== avoid || point == transform)
				continue;

			tDist = Vector3.Distance (from.position, point.position);
			if(tDist < minDist)
			{
				pickedPoint = point;
				minDist = tDist;
			}
		}
		return pickedPoint;
	}

	public Transform GetNext(Transform current, Transform target = null, float maxDist = 1000)
	{
		Transform picked = current;

		float dist = 0;
		float currentDist = 0;

		if(target != null)
		{
			currentDist = Vector3.Distance(current.position, target.position); 
		}

		// Retries until the pick moves closer to the target and stays within maxDist; after ten
		// tries per waypoint with none that qualifies, current is returned.
		int tries = 0;
		while(picked == current && tries++ < waypoints.Length * 10)
		{
			picked = waypoints[Random.Range(1, waypoints.Length)];


			// case there is a target
			if(target != null)
			{
				// With a target, a pick is kept only if it is nearer the target than current and
				// within maxDist of current. Example: current 10 from the target, pick 8 from the
				// target and 5 from current, so it is kept.
				dist = Vector3.Distance(picked.position, target.position); 
				if(dist >= currentDist)
					picked = current;

				dist = Vector3.Distance(picked.position, current.position);
				if(dist > maxDist)
					picked = current;
			}
		}

		return picked;
		
	}
}

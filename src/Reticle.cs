/*
 * Places a gaze reticle every frame. The object follows the eye and eases its rotation toward the
 * eye's facing. A forward raycast sets a depth clamped between minDist and maxDist. The graphic
 * eases toward that depth, turns to face the viewer, and is scaled with distance.
 */
using UnityEngine;

public class Reticle : MonoBehaviour {

	public LayerMask layersToHit;
	public Transform graphic;
	public Transform eye;
	public float rotSmooth = 0.1f;
	public float depthSmooth = 1.0f;
	public float scaleFactor = 1.0f;
	public float maxDist = 50f;
	public float minDist = 2f;
	public float graphicRotation = 0.0f;
	public float verticalOffsetFactor = 15f;
	public float zoomScaleFactor = 1.0f;
	private Vector3 reticleOffset = Vector3.zero;
	private Vector3 locPos = Vector3.zero;
	private float hitDist;

	private RaycastHit _hit;
	public RaycastHit hit{ get {return _hit; } }

	void Update(){
		//Base Position matches head
		transform.position = eye.position;

		//Slowly Lerp Reticule to eye facing
		transform.rotation = Quaternion.Lerp (transform.rotation, eye.rotation * Quaternion.Euler (reticleOffset), rotSmooth*50*Time.deltaTime);

		//Raycast for depth distance
		if (Physics.Raycast(transform.position, transform.forward, out _hit, maxDist, layersToHit))
			hitDist = _hit.distance;
		else{
			// On a miss the reticle sits at the far limit.
			hitDist = maxDist;
		}

		if (hitDist < minDist)
			hitDist = minDist;
		
		if (hitDist > maxDist)
			hitDist = maxDist;

		// With depthSmooth at 0 or below, the graphic jumps straight to the new depth.
		if (depthSmooth > 0)
			locPos.z += (hitDist - locPos.z) * depthSmooth * Time.deltaTime;
		else
			locPos.z = hitDist;
		graphic.localPosition = locPos;

		//Look at user for graphic
		graphic.LookAt (transform.position);
		graphic.Rotate (0.0f, 180.0f, graphicRotation);

		//Looks nice face up and down
		reticleOffset.x = transform.localRotation.x * verticalOffsetFactor;

		// zFrac falls as distance grows. With minDist 2, maxDist 50 and zoom 1, it is 50/48 ≈ 1.04
		// at 2 and 2/48 ≈ 0.04 at 50.
		float zFrac = (maxDist - (hitDist - minDist))/(maxDist - minDist)*zoomScaleFactor;

		//Scale according to distance
		graphic.localScale = Vector3.one * (1+zFrac) * hitDist * scaleFactor;

	}

}

/*
 * Carries the active camera rig along a DOTween path by parenting the rig to the platform and the
 * platform to the path.
 */
using UnityEngine;
using DG.Tweening;

public class PlatformController : MonoBehaviour, ISceneController  {

	public ElevatorScript platform;
	public DOTweenPath path;

	public bool autoPlay = true;

	void Start () {
	
	}
	
	public void Init () {
		MainController.instance.GetActiveCameraRig().transform.parent = platform.transform;
		// Rewinding first returns the path to its start before the platform is snapped to the
		// path's origin.
		path.DORewind();
		platform.transform.parent = path.transform;
		platform.transform.localPosition = Vector3.zero;
		platform.transform.localRotation = Quaternion.identity;
	}

	public void Play () {
		if (autoPlay) {
			path.DOPlay();
		}
	}

	public void Stop () {
		path.DOPause();
	}
}

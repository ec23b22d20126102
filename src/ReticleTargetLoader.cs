using UnityEngine;

/// <summary>
/// Gaze button: while the reticle rests on this object the loader fills, and a full loader runs
/// OnLoadComplete once; looking away unloads it.
/// </summary>
public class ReticleTargetLoader : MonoBehaviour {

	public delegate void LoadCompleteDelegate();
	public LoadCompleteDelegate OnLoadComplete;

	public Reticle reticle;
	public CircleLoader loader;

	bool _looking;
	bool _complete;

	void Update() {
		bool looking = reticle.hit.transform == transform;
		if (looking && !_looking) {
			loader.Load();
		} else if (!looking && _looking) {
			_complete = false;
			loader.UnLoad();
		}
		_looking = looking;

		if (_looking && !_complete && loader.progress >= 1f) {
			_complete = true;
			if (OnLoadComplete != null)
				OnLoadComplete();
		}
	}
}

/*
 * Each frame, reads the head-pose roll from GvrViewer, maps it to Portrait or LandscapeLeft, and
 * raises OnSwitched only when that state changes. SimulateSwitch toggles the state without reading
 * the pose.
 */
using UnityEngine;

public class OrientationChangeRecognition : MonoBehaviour
{
	public delegate void OnSwitchDelegate();
	public OnSwitchDelegate OnSwitched;
	private ScreenOrientation screenOrientation = ScreenOrientation.Portrait;
	private float _alpha;
	private float _angle;

	public ScreenOrientation orientation {
		get { 
			return screenOrientation;
		}
	}
	
	void Start ()
	{
	}

	public float alpha {get { return _alpha; } }

	/** simulate **/
	public void SimulateSwitch() {
		screenOrientation = (screenOrientation == ScreenOrientation.Portrait) ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
		// notify
		if(OnSwitched!=null){
			OnSwitched();
		}
	}

	void Update ()
	{
		_angle = GvrViewer.Instance.HeadPose.Orientation.eulerAngles.z; // this makes it right...
		// eulerAngles.z lies between 0 and 360, so this folds it into 0 to 180; e.g. 350 becomes
		// 10.
		if (_angle > 180) {
			_angle = 360 - _angle;
		} else if (_angle < 0 && _angle > -180) {
			_angle = -360 - _angle;
		}

		// Radians feed the 0.5 threshold below, about 28.6 degrees: a 10 degree roll (0.17) gives
		// LandscapeLeft, and 90 degrees (1.57) gives Portrait.
		_alpha = _angle * Mathf.PI/180;

		// calculate:
		if (_alpha < 0.5f) {
			SetScreenState (ScreenOrientation.LandscapeLeft);
		} else {
			SetScreenState (ScreenOrientation.Portrait);
		}
	}
	
	void SetScreenState (ScreenOrientation state)
	{
		// Returning early on an unchanged state makes listeners fire once per change instead of
		// every frame.
		if (state == screenOrientation) {
			return;
		}
		screenOrientation = state;		

		// notify
		if(OnSwitched!=null){
			OnSwitched();
		}
	}
}

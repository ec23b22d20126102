using UnityEngine;
using UnityEngine.SceneManagement;

public class SwitchToPortraitController : MonoBehaviour {
	bool _done;
	public string nextScene;
	
	// Use this for initialization
	void Start () {
		Screen.orientation = ScreenOrientation.Portrait;
	}
	
	// Update is called once per frame
	void Update () {	
		
		// Wait until the orientation actually reports portrait before loading; _done keeps the
		// load from being issued twice.
		if ( Screen.orientation == ScreenOrientation.Portrait &&
             !_done)
        {
        	_done = true;
			SceneManager.LoadScene(nextScene);
        }
	}
}

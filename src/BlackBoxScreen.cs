using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Acts on a tap once the rig is idle and delayAllowTap seconds have passed since the screen was
/// enabled.
/// </summary>
public class BlackBoxScreen : MonoBehaviour {

    bool _tapped;
    bool _allowTap;
    public float delayAllowTap = 1f;

    public enum TapType { NOTHING, SWITCHBLACKBOX, RELOADGAME, SHARESCORE }
    public TapType onTap = TapType.SWITCHBLACKBOX;

	// Use this for initialization
	void Start () {
		
	}
    /// <summary>
    /// Each enable locks input again so a tap carried over from the previous screen is not taken,
    /// and re-arms a Tap button last released while taps were not taken.
    /// </summary>
    void OnEnable() {
        _allowTap = false;
        _tapped = false;
        Invoke("AllowTap", delayAllowTap);

    }

    private void AllowTap() {
        _allowTap = true;
    }

    void Update() {
        if (LevelController.instance.GetRigState() == LevelController.RigState.BLACKBOX && _allowTap) { 
            // A held Tap button fires once until released; a mouse click fires every press
            // regardless of _tapped.
            if ( Input.GetButton("Tap") && !_tapped || Input.GetMouseButtonDown(0) )
            {
                _tapped = true;
                switch (onTap)
                {
                    case TapType.NOTHING:
                        break;
                    case TapType.RELOADGAME:
                        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                        break;
                    case TapType.SWITCHBLACKBOX:
                        LevelController.instance.SwitchRigController();
                        break;
                    case TapType.SHARESCORE:
                        SceneManager.LoadScene("Mobile-SwitchToPortrait");
                        break;
                }

            }
            // Releasing Tap re-arms it, but only while the rig is idle and taps are allowed.
            if (Input.GetButtonUp("Tap")) {
                _tapped = false;
            }
        }
    }
}

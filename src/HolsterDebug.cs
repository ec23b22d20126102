using UnityEngine;

public class HolsterDebug : MonoBehaviour {
    public Holster holster;
    /// <summary>
    /// Tracks only this debug toggle, not the holster's real state.
    /// </summary>
    bool _isGunsIn = true;
	
    // Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.H))
        {
            // H flips between holstering and drawing.
            _isGunsIn = !_isGunsIn;
            if (_isGunsIn)
            {
                holster.GunsIn();
            }
            else {

                holster.GunsOut();
            }
        }
	}
}

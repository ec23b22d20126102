/*
 * Shows one of three ViewManager screens (instructions, dead, end) to match the state: setting a
 * state activates and shows its screen and deactivates the other two. Start enters START, and keys
 * 1, 2 and 3 force START, DEAD and END. Setting NONE only hides the previous state's screen
 * through Hide and leaves its object active. The class also places a ground indicator relative to
 * the box.
 */
using UnityEngine;

public class BlackBox : MonoBehaviour {

    public enum BlackBoxState {NONE, START, DEAD, END};

    private BlackBoxState _state;
    private int _currentScore = 0;

    public ViewManager instructionsVM;
    public ViewManager deadVM;
    public ViewManager endVM;

    public Transform indicator;

    /// <summary>
    /// START and DEAD zero the score and END keeps it. Each visible state resets its ViewManager
    /// before Show, so the screen plays from the start even when the same state is set again.
    /// </summary>
    public void SetState(BlackBoxState state) {

        // The old state is kept before it is overwritten so that NONE knows which screen to hide.
        var prevState = _state;
        _state = state;

        switch (state) {

            case BlackBoxState.START:

                _currentScore = 0;
                instructionsVM.gameObject.SetActive(true);
                deadVM.gameObject.SetActive(false);
                endVM.gameObject.SetActive(false);

                instructionsVM.Reset();
                instructionsVM.Show(true);
                break;

            case BlackBoxState.DEAD:

                _currentScore = 0;
                instructionsVM.gameObject.SetActive(false);
                deadVM.gameObject.SetActive(true);
                endVM.gameObject.SetActive(false);

                deadVM.Reset();
                deadVM.Show(true);

                break;


            case BlackBoxState.END:

                instructionsVM.gameObject.SetActive(false);
                deadVM.gameObject.SetActive(false);
                endVM.gameObject.SetActive(true);

                endVM.Reset();
                endVM.Show(true);

                break;


            case BlackBoxState.NONE:

                // NONE after NONE does nothing, and a NONE that follows a visible state hides only
                // that state's screen.
                if (prevState != _state) {

                    switch (prevState) { 
                        case BlackBoxState.START:
                            instructionsVM.Hide(true);
                            break;
                        case BlackBoxState.END:
                            endVM.Hide(true);
                            break;
                        case BlackBoxState.DEAD:
                            deadVM.Hide(true);
                            break;
                        default:
                            break;

                    }
                }
                break;
                
        }
    }

	// Use this for initialization
	void Start () {
        SetState(BlackBoxState.START);
	}
	
	// Update is called once per frame
	void Update () {

        if (Input.GetKeyDown(KeyCode.Alpha1)) {
            SetState(BlackBoxState.START);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            SetState(BlackBoxState.DEAD);
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            SetState(BlackBoxState.END);
        }
	
	}

    /// <summary>
    /// y is fixed at 0.01 so the indicator sits just above the local floor whatever offset is
    /// passed. The position is local, but the rotation is set in world space: 90 degrees about x,
    /// then yRot about y.
    /// </summary>
    public void SetIndicator(Vector3 offset, float yRot) {
        offset.y = 0.01f;
        indicator.localPosition = offset;
        indicator.rotation = Quaternion.Euler(new Vector3(90, yRot,0));
    }

    public Vector3 GetPosition() {
        return transform.position;

    }
}

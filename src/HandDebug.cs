/*
 * Shows debug hands that follow the head. Once showHands is set, in the inspector or by pressing
 * G, ShowHands parents both hands under holders. Update then keeps this object at the head, eases
 * its rotation and the holders' positions toward their targets, and aims the holders at the
 * crosshair. Pressing G again does not hide the hands.
 */
using UnityEngine;

public class HandDebug : MonoBehaviour {
    public Transform handLeft;
    public Transform handRight;
    public Vector3 offset;
    public Vector3 rot;
    public Transform head;
    public Transform crosshair;

    public Transform leftHandHolder;
    public Transform rightHandHolder;

    public Transform leftHandTarget;
    public Transform rightHandTarget;


    public bool showHands = false;

    public float smoothing = 0.8f;
    // Use this for initialization
    void Start ()
    {
        if (showHands)
        {
            ShowHands();
        }
        transform.position = head.position;
        transform.rotation = head.rotation;
        leftHandHolder.LookAt(crosshair);
        rightHandHolder.LookAt(crosshair);

        leftHandHolder.position = leftHandTarget.position;
        rightHandHolder.position = rightHandTarget.position;
        
    }
	
	// Update is called once per frame
	void Update () {

        if (Input.GetKeyDown(KeyCode.G)){
            if (showHands == false)
            {
                showHands = true;
                ShowHands();
            }
        }
        if(showHands)
        {
            transform.position = head.position;
            // The lerp factor is smoothing × 50 × deltaTime: at 0.8 and 60 fps about 0.67 of the
            // gap closes each frame. Lerp clamps at 1, so below 40 fps the motion snaps.
            transform.rotation = Quaternion.Lerp(transform.rotation, head.rotation, smoothing*50*Time.deltaTime);
            leftHandHolder.LookAt(crosshair);
            rightHandHolder.LookAt(crosshair);

            leftHandHolder.position = Vector3.Lerp(leftHandHolder.position ,leftHandTarget.position, smoothing * 50*Time.deltaTime);
            rightHandHolder.position = Vector3.Lerp(rightHandHolder.position, rightHandTarget.position, smoothing * 50 * Time.deltaTime);
        }
	}

    void ShowHands()
    {
        // After reparenting, the local rotation from rot and a zero local position put each hand
        // at its holder's origin in the same pose.
        handLeft.parent = leftHandHolder;
        handRight.parent = rightHandHolder;

        handLeft.localRotation = Quaternion.Euler(rot);
        handRight.localRotation = Quaternion.Euler(rot);
        
        handLeft.localPosition = Vector3.zero;
        handRight.localPosition = Vector3.zero;

    }
}

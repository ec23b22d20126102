/*
 * Each tap, taken from the Tap button or a left mouse press, fires the guns in turn, left then
 * right. Each gun aims along its hand's parent rotation turned 90 degrees about X. A successful
 * shot punches the hand and turns the reticle 60 degrees further.
 */
using UnityEngine;
using DG.Tweening;

public class MobileGunController : MonoBehaviour {

    public Transform leftHand;
    public Transform rightHand;
    public Gun leftGun;
    public Gun rightGun;
    int fireIndex;
    public Reticle reticle;
    bool _tapped;
    float reticleRotation;

	// Use this for initialization
	void Start () 
    {
	}

	// Update is called once per frame
	void Update () 

    {
        if((Input.GetButton("Tap") && !_tapped) || Input.GetMouseButtonDown(0))
        {
            // Latches a held Tap so holding it does not fire again until GetButtonUp clears the
            // flag; mouse presses bypass the latch.
            _tapped = Input.GetButton("Tap");
            if(fireIndex==0){
                FireGun(leftHand,leftGun, leftHand.parent.rotation * Quaternion.Euler(90,0,0) );
            }else{
                FireGun(rightHand,rightGun, rightHand.parent.rotation * Quaternion.Euler(90,0,0) );
            }
            fireIndex++;
            if(fireIndex>=2)
            {
                fireIndex = 0;
            }
        }

        if (Input.GetButtonUp("Tap"))
        {
            _tapped = false;
        }
	}

    void FireGun(Transform hand, Gun gun, Quaternion dir)
    {
        if(gun.DoFire(dir))
        {
            hand.DOPunchRotation(new Vector3(-12f,0,0),gun.rechargeTime*0.8f, 3,2);    
            // The angle keeps adding up, so three shots tween the reticle to 180 degrees.
            reticleRotation +=60; 
            DOTween.To(()=>reticle.graphicRotation, x=> reticle.graphicRotation = x, reticleRotation, .2f).SetEase(Ease.OutExpo);
        }
    }
}

/*
 * After delay, swings the child named body between -amplitude and +amplitude degrees about its
 * local X axis, looping forever. It also plays leftClip and rightClip in turn, one every duration
 * seconds, to match each half swing.
 */
using UnityEngine;
using DG.Tweening;

public class Pendulum : MonoBehaviour {

	public float amplitude;
	public float duration;
	public Vector3 axis = Vector3.left;

	public float delay;

	Transform body;

	public AudioSource audio;
	public AudioClip leftClip;
	public AudioClip rightClip;

	public void SetCollidable(bool collidable) {
		GetComponent<BoxCollider> ().enabled = collidable;
	}

	void Start () {
		body = transform.FindChild("body");

		body.localRotation = Quaternion.AngleAxis(-amplitude, Vector3.right);

		body.DOLocalRotateQuaternion(
			Quaternion.AngleAxis(amplitude, Vector3.right),
			duration).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo).SetDelay(delay);
		// SetTarget(this) ties the delayed calls to this component, so DOKill in OnDestroy cancels
		// the pending one.
		DOVirtual.DelayedCall(delay, PlaySound, true).SetTarget(this);
	}

	void PlaySound() {
		// Starts with leftClip when no clip is set, then alternates between the two.
		if (audio.clip == null || audio.clip == rightClip) {
			audio.clip = leftClip;
		} else {
			audio.clip = rightClip;
		}
		audio.Play ();
		DOVirtual.DelayedCall(duration, PlaySound, true).SetTarget(this);
	}

	void OnDestroy() {
		this.DOKill();
	}
}

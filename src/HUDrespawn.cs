/*
 * Counts down on a text mesh once per second and invokes OnCountDownComplete when the count passes
 * zero.
 */
using UnityEngine;
using DG.Tweening;

public class HUDrespawn : MonoBehaviour {

	public delegate void CountDownCompleteDelegate();
	public CountDownCompleteDelegate OnCountDownComplete;

    public TextMesh respawnTxt;
    public TextMesh countdownTxt;

    int countdown = 5;

	// Use this for initialization
	void Start () {
	}

	public void HideCountDown() {
		countdownTxt.gameObject.SetActive(false);
	}

	public void DoCountDown(int count) {
		countdown = count;

		// Killing the "countdown" id stops a countdown already running, so restarting does not
		// tick twice per second.
		DOTween.Kill("countdown");
		DoCount();
	}

	public void DoPointCount(int fromPoints, int toPoints, float duration) {
	}

	public void SetPoints(int points) {

	}

	void DoCount() {
		// With count 3, the text reads 3, 2, 1, 0 over three seconds and the callback runs one
		// second after 0. It is called without a null check, so it must be assigned before then.
		if (countdown < 0) {
			OnCountDownComplete();
		} else {
			countdownTxt.text = "" + countdown;
			countdown--;
			DOVirtual.DelayedCall(1.0f, DoCount).SetId("countdown");
		}
	}
}

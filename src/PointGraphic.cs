/*
 * Score label that turns toward its target and scales with distance. DoPoint shows a signed score,
 * floats it upward while it fades in and out, and destroys the object after duration seconds.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;

public class PointGraphic : MonoBehaviour {

	private TextMesh textMesh;
	public Transform graphic;

	public float duration = 5;

	private Transform _target;
	public Transform target {
		get {
			return _target;
		}
		set {
			_target = value;
			// Setting target applies facing and scale at once instead of waiting for the next
			// Update.
			UpdateToTarget(_target);
		}
	}
	public float scale = 0.3f; 
	public float moveOffset = 5f;
	public float minDist = 0.05f;
	public float minScale = 0.04f;

	// Use this for initialization
	void Start () {

	}

	void Update() {
		if (target != null) {
			UpdateToTarget (target);
		}
	}

	public void UpdateToTarget (Transform t){
		// LookAt Y is up		
		transform.DOLookAt (t.position, 0f, AxisConstraint.X | AxisConstraint.Z);
		// scale appropriatly
		float dist = Vector3.Distance(transform.position, t.position);
		// Scale grows linearly with distance, with two floors; e.g. scale 0.3 at distance 2 gives
		// 0.6, while distance 0.1 gives 0.03, which is raised to minScale 0.04.
		dist = Mathf.Max(dist, minDist);
		float scale = dist * this.scale;
		scale = Mathf.Max(scale, minScale);
		transform.localScale = Vector3.one * scale;

	}

public void SetText(string text) {
	graphic.GetComponent<TextMesh>().text = text;
}

	string FormatScore(int score, int numDigits) {
		string ret = "" + score;
		// Left-pads with zeros; e.g. score 7 with 3 digits gives 007.
		while (ret.Length < numDigits) {
			ret = "0" + ret;
		}
		return ret;
	}

	public void DoPoint(int score){
		if (score < 0) {
			graphic.GetComponent<TextMesh>().text = "-"+Mathf.Abs(score);
		} else {
			graphic.GetComponent<TextMesh>().text = "+"+score;			
		}
		// The target is moveOffset times the current scale above the label in world space,
		// converted to local space and offset by the graphic's local position; e.g. moveOffset 5
		// at scale 0.6 aims 3 units up.
		Vector3 point = transform.position + new Vector3(0, moveOffset * transform.localScale.x, 0);
		point = transform.InverseTransformPoint(point);
		point += graphic.localPosition;

		graphic.DOLocalMove (point, duration, false);

		graphic.GetComponent<TextMesh>().GetComponent<Renderer>().material.DOFade (0f, 0f);

		// With duration 5, the text fades in to 0.9 over 1.5 s, holds for 1 s, then fades out over
		// 2.5 s. That totals the 5 s at which Kill is invoked.
		Sequence mySequence = DOTween.Sequence();
		mySequence.Append (graphic.GetComponent<TextMesh>().GetComponent<Renderer>().material.DOFade(.9f, duration*.3f));
		mySequence.Append (graphic.GetComponent<TextMesh>().GetComponent<Renderer>().material.DOFade (0f, duration*.5f).SetDelay (duration*.2f));
		mySequence.Play();
		Invoke("Kill", duration);
	}

	void Kill() {
		GameObject.Destroy(gameObject);
	}
}

/*
 * Drives a radial fill on the sprite's material. Load tweens progress up to 1, and every change to
 * progress writes an angle to the shader's _Angle value. When the fill completes, the material
 * fades to transparent over half a second. UnLoad tweens progress back to 0. Start must run first,
 * or Draw has no material to write to.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent (typeof (SpriteRenderer))]
public class CircleLoader : MonoBehaviour {

	public float duration = 2f;
	private float _progress;
	public float progress{
		get{
			return _progress;
		}
		set{
			_progress = value;
			Draw();
		}
	}
	public Ease ease = Ease.Linear;
	Material material;
	private Color color;
	Tween tween;

	// Use this for initialization
	void Start () {
		material = GetComponent <SpriteRenderer>().material;
		color = material.color;
	}

	public void Load () {
		// Killing the running tween stops Load and UnLoad from driving progress at the same time.
		if (tween != null) tween.Kill (); 
		// Restores the alpha that FinishLoad faded out.
		material.color = color;
		tween = DOTween.To( () => progress, x => progress = x, 1, duration)
			.SetEase (ease)
			.OnComplete (FinishLoad);
	}
	private void FinishLoad(){
		Color finalColor = color;
		finalColor.a = 0;
		material.DOColor (finalColor, .5f);
	}
	public void UnLoad() {
		if (tween != null) tween.Kill (); 
		tween = DOTween.To( () => progress, x => progress = x, 0, .5f)
			.SetEase (ease);
	}

	private void Draw () {
		if (material == null) return;
		material.SetFloat ("_Angle", Angle ());
	}
	
	// Helpers
	
	private float Angle () {
		// Maps progress 0 to 1 onto -π to π, so 0.5 gives 0.
		return -Mathf.PI + progress * Mathf.PI * 2;
	}

}

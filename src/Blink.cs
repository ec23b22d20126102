/*
 * Fades the material's _Color alpha to 0.5 over one second and back, repeating forever.
 */
using UnityEngine;
using DG.Tweening;

public class Blink : MonoBehaviour {

    private Material mat;

	// Use this for initialization
	void Start () {

        mat = GetComponent<Renderer>().material;
        mat.DOFade(0.5f, "_Color", 1).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutSine);
		
	}
}

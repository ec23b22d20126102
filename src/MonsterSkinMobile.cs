/*
 * Gives bodyRenderer a whole skin material on every OnEnable, using HQ unless the device is
 * LOWEND. AnimateDeath, hooked to MonsterBrain.OnDeath in Start, swaps in an inner material and
 * fades its alpha to 0 over three seconds.
 */
using UnityEngine;
using DG.Tweening;
using UnityStandardAssets.CinematicEffects;

public class MonsterSkinMobile : MonoBehaviour {

	public Material innerMaterialHQ;
	public Material skinMaterialHQ;

	public Material innerMaterialLQ;
	public Material skinMaterialLQ;


	public SkinnedMeshRenderer bodyRenderer;


	void Start() {
		GetComponent<MonsterBrain>().OnDeath += this.AnimateDeath;
	}

	void OnEnable() {
		Init();
	}

	void Init() {
		if (Config.deviceName != Config.Devicenames.LOWEND) {
			bodyRenderer.material = skinMaterialHQ;
		} else {
			bodyRenderer.material = skinMaterialLQ;
		}
	}

	public void AnimateDeath() {
		// Only HIGHEND gets the HQ inner material here; every other device name gets the LQ one.
		if (Config.deviceName == Config.Devicenames.HIGHEND) {
			bodyRenderer.material = innerMaterialHQ;
			bodyRenderer.material.DOFade (0, 3f);
			bodyRenderer.material.color = Color.white;
		} else {
			bodyRenderer.material = innerMaterialLQ;
			bodyRenderer.material.DOFade (0, 3f);
			bodyRenderer.material.color = Color.white;
		}
	}
}

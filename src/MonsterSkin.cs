/*
 * Plays a monster's death look by tweening three materials taken from bodyRenderer: backface and
 * skin fade out while the inner material fades in and its _Cutoff rises. Start hooks AnimateDeath
 * to MonsterBrain.OnDeath, and OnEnable calls Init so a re-enabled monster gets its starting look
 * back.
 */
using UnityEngine;
using DG.Tweening;
using UnityStandardAssets.CinematicEffects;

[RequireComponent(typeof(MonsterBrain))]
public class MonsterSkin : MonoBehaviour {
	Material backfaceMaterial;
	Material innerMaterial;
	Material skinMaterial;
	public SkinnedMeshRenderer bodyRenderer;

	public float HeightmapTravelX = 0.3f;
	public float fragmentHeight = 0.02f;
	public float explodeHeight = 0.08f;

	void Start() {
		// Start runs once per component, so a monster re-enabled from a pool is not subscribed
		// twice.
		GetComponent<MonsterBrain>().OnDeath += this.AnimateDeath;
	}

	void OnEnable() {
		Init();
	}

	void Init() {
		// Materials are fetched once, from slots 0, 1 and 2, and the cached ones are reused on
		// every later Init.
		if (backfaceMaterial == null) {
			backfaceMaterial = bodyRenderer.materials[0];
		}
		if (innerMaterial == null) {
			innerMaterial = bodyRenderer.materials [1];
		}
		if (skinMaterial == null) {
			skinMaterial = bodyRenderer.materials [2];
		}
		// Zero-duration tweens reset the starting values: cutoff 0, inner alpha 0, and skin and
		// backface alpha 1.
		innerMaterial.DOFloat (0, "_Cutoff", 0f);
		innerMaterial.DOFade (0f, 0f);
		skinMaterial.DOFade (1f, 0f);
		innerMaterial.DOOffset(Vector2.zero,0);
		backfaceMaterial.DOFade (1f, 0f);
	}

	public void AnimateDeath() {
		backfaceMaterial.DOFade(0f, "_Color", 1f);
		skinMaterial.DOFade(0f, "_Color", 1f).SetEase(Ease.InOutExpo).SetDelay(0);
		// Inner alpha reaches 1 after 0.3 s while _Cutoff climbs from 0 to 1 over 2 s, so the
		// cutoff keeps changing after the skin's 1 s fade ends.
		innerMaterial.DOFade(1f, 0.3f).SetEase (Ease.InExpo);
		innerMaterial.DOFloat (1f, "_Cutoff", 2f).SetDelay(0f).SetEase (Ease.Linear);

	}
}

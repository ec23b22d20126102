using UnityEngine;
using DG.Tweening;

/// <summary>
/// A chip under the promo emitter; each play sends it from the emitter in a random direction.
/// </summary>
public class ChipRandomFly : MonoBehaviour {

	public float distance = 1f;
	public float duration = 1f;

	public void PlayAnimation() {
		// Starts at the emitter, its parent's origin.
		transform.localPosition = Vector3.zero;
		transform.DOLocalMove(Random.insideUnitSphere * distance, duration).SetEase(Ease.OutQuad);
	}
}

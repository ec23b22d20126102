using UnityEngine;
using DG.Tweening;

/// <summary>
/// Base of the snack pickups: a whole chip (bigBelreto) that bursts into loose chunks. chunks holds
/// every Transform of the chip, the root first; each one but the root needs a Renderer.
/// </summary>
public class Belreto : MonoBehaviour {

	public delegate void PickedUpDelegate(GameObject belreto);
	public PickedUpDelegate OnPickedUp;

	public Transform bigBelreto;
	public float animationSpeedFactor = 1;
	public float animationScale = 1;
	public bool isFinalBelreto;
	public Color glowColor1;
	public Color glowColor2;
	public bool DestroyOnKill = true;

	protected Transform[] chunks;
	protected bool crumbled;
	protected Vector3 grabOffset;

	protected void Awake() {
		chunks = GetComponentsInChildren<Transform>();
		// A chip starts whole.
		HideChunks();
	}

	/// <summary>
	/// Shows the broken chunks instead of the whole chip.
	/// </summary>
	protected void ShowChunks() {
		SetChunksVisible(true);
	}

	/// <summary>
	/// Shows the whole chip again instead of its chunks.
	/// </summary>
	protected void HideChunks() {
		SetChunksVisible(false);
	}

	void SetChunksVisible(bool visible) {
		bigBelreto.GetComponent<Renderer>().enabled = !visible;
		foreach (Transform chunk in chunks) {
			if (chunk == transform || chunk == bigBelreto) continue;
			chunk.GetComponent<Renderer>().enabled = visible;
		}
	}

	protected virtual void Crumble() {
		if (crumbled) return;
		crumbled = true;
		ShowChunks();
		DoWhirlWind();
	}

	protected virtual void DoWhirlWind() {
		EatTheChippys();
	}

	/// <summary>
	/// Shrinks the loose chunks away one after another. The whole chip keeps its scale, as a Reset
	/// does not restore it.
	/// </summary>
	protected virtual void EatTheChippys() {
		for (int i = 1; i < chunks.Length; i++) {
			if (chunks[i] == bigBelreto) continue;
			chunks[i].DOScale(Vector3.zero, 0.5f).SetDelay(i * 0.01f).SetEase(Ease.InBack);
		}
	}

	protected void KillMeNow() {
		Destroy(gameObject);
	}
}

using UnityEngine;
using DG.Tweening;

/// <summary>
/// A score on a TextMesh that counts up and fades in and out; the TextMesh needs a Renderer beside
/// it.
/// </summary>
public class ScoreCounterGraphic : MonoBehaviour {

	public TextMesh text;

	int _points;

	public void SetPoints(int points) {
		_points = points;
		text.text = "" + _points;
	}

	/// <summary>
	/// Counts from the points shown up to score over duration seconds.
	/// </summary>
	public void DOScoreCount(int score, float duration) {
		DOTween.To(() => _points, x => SetPoints(x), score, duration).SetEase(Ease.Linear);
	}

	public void Show(float duration) {
		text.GetComponent<Renderer>().material.DOFade(1f, duration);
	}

	public void Hide(float duration) {
		text.GetComponent<Renderer>().material.DOFade(0f, duration);
	}
}

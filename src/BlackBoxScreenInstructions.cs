/*
 * Each time it is enabled, it zeroes the display and counts up to the saved best score, which is 0
 * when none is stored.
 */
using UnityEngine;

public class BlackBoxScreenInstructions : MonoBehaviour {

    public MenuScoreText score;

    public float scoreCountDelay = 4f;
    public float scoreCountDuration = 2f;

	// Use this for initialization
	void Start () {
		
	}

    void OnEnable() {

        int bestScore = PlayerPrefs.GetInt("bestScore");
        score.SetScore(0);
        score.AnimateTo(bestScore, scoreCountDelay,scoreCountDuration);
    }
}

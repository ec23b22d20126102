/*
 * Each time it is enabled, it zeroes the display and counts up to the current level's score, using
 * this screen's delay and duration.
 */
using UnityEngine;

public class BlackBoxScreenRespawn : MonoBehaviour {

    public MenuScoreText score;

    public float scoreCountDelay = 4f;
    public float scoreCountDuration = 1.6f;

    // Use this for initialization
    void Start () {
		
	}

    void OnEnable()
    {
        int s = LevelController.instance.GetCurrentLevelScore().score;
        score.SetScore(0);
        score.AnimateTo(s, scoreCountDelay, scoreCountDuration);
    }

}

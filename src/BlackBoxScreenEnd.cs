/*
 * Each time the end screen is enabled, it stores the saved best score on the current level score
 * as oldHighscore. It then counts the score, share and doubled displays up from zero. A new best
 * is written to PlayerPrefs and shows an alert after a delay; otherwise the old best counts up in
 * its own row.
 */
using UnityEngine;

public class BlackBoxScreenEnd : MonoBehaviour {

    public MenuScoreText score;
    public MenuScoreText monsters;
    public MenuScoreText doritos;
    public MenuScoreText highscore;
    public MenuScoreText shareScore;
    public MenuScoreText doubledScore;

    public GameObject highscoreAlert;

    public float scoreCountDelay = 3f;
    public float highscoreAlertDelay = 4f;

    public float highscoreCountDelay = 4f;

    public float monsterCountDelay = 1.0f;
    public float belretoCountDelay = 2.0f;

    void OnEnable () {
        // GetInt returns 0 when the key is missing, so on the first run any positive score counts
        // as a new best.
        int bestScore = PlayerPrefs.GetInt("bestScore");
        LevelController.instance.GetCurrentLevelScore().oldHighscore = bestScore;
        
        int s = LevelController.instance.GetCurrentLevelScore().score;
        
        score.SetScore(0); //reset score to zero

        shareScore.SetScore(0);
        doubledScore.SetScore(0);
        score.AnimateTo(s, scoreCountDelay);
        shareScore.AnimateTo(s, scoreCountDelay);
        // A score of 150 counts the doubled display up to 300.
        doubledScore.AnimateTo(s * 2, scoreCountDelay);

        // A tie with the best is not a new best and takes the else branch.
        if (s > bestScore)
        {
            PlayerPrefs.SetInt("bestScore", LevelController.instance.GetCurrentLevelScore().score);
            // The high-score row's parent is hidden because the delayed alert takes its place.
            highscore.transform.parent.gameObject.SetActive(false);
            DG.Tweening.DOVirtual.DelayedCall(highscoreAlertDelay, () => {
                highscoreAlert.SetActive(true);
            } );
        }
        else {
            highscore.SetScore(0); //reset high score to zero
            highscore.transform.parent.gameObject.SetActive(true);
            highscoreAlert.SetActive(false);
            highscore.AnimateTo(bestScore, highscoreCountDelay);
        }
	}
}

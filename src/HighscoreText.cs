/*
 * Switches between a new-highscore display and a score display. The parameterless overload shows
 * only newHighscore. The string overload shows noHighscoreHolder and writes the score into
 * highscoreText.
 */
using UnityEngine;

public class HighscoreText : MonoBehaviour {


    public TextMesh highscoreText;
    public GameObject newHighscore;
    public GameObject noHighscoreHolder;

    public void UpdateHighscoreText()
    {

        newHighscore.SetActive(true); noHighscoreHolder.SetActive(false);


    }


    public void UpdateHighscoreText(string score)
    {
        noHighscoreHolder.SetActive(true); newHighscore.SetActive(false);
        highscoreText.text = score;

    }
}

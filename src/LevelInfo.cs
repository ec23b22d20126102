/*
 * Shows the current level name and play state as UI text by hooking LevelController's callbacks in
 * Start, and hides both labels while a level plays.
 */
using UnityEngine;
using UnityEngine.UI;
public class LevelInfo : MonoBehaviour {

    public Text levelName;
    public Text playState;
    public LevelController levelController;

    void Start ()
    {
        // Plain assignment replaces any handler already set on these callbacks.
        levelController.onLevelSwitched = OnLevelSwitched;
        levelController.onPlayStateChanged = OnPlayStateChanged;
    }

    void OnLevelSwitched(string name)
    {
        levelName.text = "level_ "+name;
    }

    void OnPlayStateChanged(string state)
    {
        playState.text = "state_ "+state;
        // Any state other than "play", such as "init" or "stop", shows the labels again.
        if(state == "play")
        {
            levelName.enabled = false;
            playState.enabled = false;
        }else{
            levelName.enabled = true;
            playState.enabled = true;
        }
    }
}

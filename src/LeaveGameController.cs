/*
 * On Escape release, stops all tweens and leaves the game. The CARDBOARD platform loads goToScene;
 * any other platform reloads the active scene by build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class LeaveGameController : MonoBehaviour {
    public string goToScene = "Mobile-EscapeFromGame";

	void Update ()
    {
        if (Input.GetKeyUp(KeyCode.Escape)) {
            // Killing every tween first ensures no tween started in this scene keeps running after
            // the load.
            DOTween.KillAll();

            //Cardboard version has more menu screens
            if(Config.Platform == Config.PLATFORM.CARDBOARD)
            {
                SceneManager.LoadScene(goToScene);
            }
            else
            {
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);    
            }

        }
	}

}

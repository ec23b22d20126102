/*
 * Links a CheckPoint to the scene lifecycle. Init resets and arms the trigger, Stop disarms it,
 * and a pass shows the saved score total.
 */
using UnityEngine;

public class CheckPointController : MonoBehaviour, ISceneController {
	public CheckPoint checkpoint;
	public bool isVisualCheckpoint = true;

	void Start() {
		checkpoint.OnCheckPointPassed = OnCheckPointPassed;
	}

	void OnCheckPointPassed() {
		if (isVisualCheckpoint) {
			int totalPoints = LevelController.instance.GetTotalSavedScore();

			checkpoint.SetBasePoints( totalPoints );
			// With a saved total of 100 and a level score of 25, the counter is set to 100 and
			// animated to 125.
			checkpoint.DoAnimate( totalPoints + LevelController.instance.GetCurrentLevelScore().score);
		}
	}

	public void Init() {
		checkpoint.Reset();
		checkpoint.SetTriggerActive( true );
	}

	public void Play() {
	}

	public void Stop() {
		checkpoint.SetTriggerActive( false );
	}
}

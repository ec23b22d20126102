/*
 * Plays the DOTweenAnimation groups with id "show" and "hide" on one object and reports how long
 * each group takes. Awake measures the longest duration plus delay for each id, which ViewManager
 * reads to know when its child views have finished.
 */
using UnityEngine;
using DG.Tweening;  



public class View : MonoBehaviour {

    private float _hideTime;
    private float _showTime;

    private bool hasPlayed;

    public float hideTime {
        get {
            return _hideTime;
        }
    }

    public float showTime {
        get {
            return _showTime;
        }
    }

	public void Show()
	{

        // The first show plays the tweens as set up; later shows restart them from the beginning
        // so they run again after a hide.
        if (hasPlayed)
        {
            GetComponent<DOTweenAnimation>().DORestartAllById("show");
        }
        else
        {
            hasPlayed = true;
            GetComponent<DOTweenAnimation>().DOPlayAllById("show");
        }
		
    }

	public void Hide()
	{
        GetComponent<DOTweenAnimation>().DORestartAllById("hide");

    }

    public void Awake()
    {
        DOTweenAnimation[] animations = GetComponents<DOTweenAnimation>();

        float showTweenTime = 0;
        float hideTweenTime = 0;

        foreach (DOTweenAnimation animation in animations)
        {
            if (animation.id == "show") {

                // Example: show tweens with duration 1 and delay 0.5, and with duration 0.8 and no
                // delay, give showTime 1.5.
                showTweenTime = animation.duration + animation.delay;
                _showTime = showTweenTime > _showTime ? showTweenTime : _showTime;
            }

            if (animation.id == "hide")
            {
                hideTweenTime = animation.duration + animation.delay;
                _hideTime = hideTweenTime > _hideTime ? hideTweenTime : _hideTime;
            }
        }
    }

	public void Rewind()
	{
		DOTweenAnimation[] animations = GetComponents<DOTweenAnimation>();

		foreach (DOTweenAnimation animation in animations) {
            Debug.Log("rewinding tween: " + animation.id);
            animation.DORewind ();
		}

	} 
}

/*
 * Adds one random delay, between zero and randomAddedDelay seconds, to each DOTweenAnimation here
 * whose id matches id; example: randomAddedDelay 0.4 with a random value of 0.25 adds 0.1 s.
 */
using UnityEngine;

using DG.Tweening;  


[RequireComponent (typeof(View))]
public class ViewTweenSettings : MonoBehaviour {

    public string id;
    public float randomAddedDelay;

    // Use this for initialization
    void Start () {

        DOTweenAnimation[] animations = GetComponents<DOTweenAnimation>();


        if (id == "bah") {
            Debug.Log ("overwriting tween settings");
        }

        float randomDelay = Random.value * randomAddedDelay;

        foreach(DOTweenAnimation animation in animations)
        {
            if (animation.id == id)
                animation.delay += randomDelay;
        }
	}
}

/*
 * Plays a random clip from each array on its own source: attack swipes at full volume, and
 * footsteps at 0.75 volume for walking or full volume for running.
 */
using UnityEngine;

public class MonsterBody : MonoBehaviour {

    public AudioClip[] footstepClips;
    public AudioSource footstepSource;

    public AudioClip[] attackSwipeClips;
    public AudioSource attackSwipeSource;

    public void PlayAttackSwipe()
    {
        attackSwipeSource.volume = 1f;
        // A clip array must not be empty.
        attackSwipeSource.clip = attackSwipeClips[Random.Range(0, attackSwipeClips.Length)];
        attackSwipeSource.Play();
    }

    public void PlayFootStepWalk()
    {
        footstepSource.volume = .75f;
        // Integer Random.Range excludes its maximum, so with 4 clips the index is 0 to 3.
        footstepSource.clip = footstepClips[Random.Range(0, footstepClips.Length)];
        footstepSource.Play();
    }
    public void PlayFootStepRun()
    {
        footstepSource.volume = 1f;
        footstepSource.clip = footstepClips[Random.Range(0, footstepClips.Length)];
        footstepSource.Play();
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

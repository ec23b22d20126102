using UnityEngine;

public class MonsterBody : MonoBehaviour {

    public AudioClip[] footstepClips;
    public AudioSource footstepSource;

    public AudioClip[] attackSwipeClips;
    public AudioSource attackSwipeSource;

    public void PlayAttackSwipe()
    {
        attackSwipeSource.volume = 1f;
        // Random.value can return 1, giving an index equal to Length, so a clip array must not be
        // empty.
        attackSwipeSource.clip = attackSwipeClips[(int)Mathf.Floor(Random.value * attackSwipeClips.Length)];
        attackSwipeSource.Play();
    }

    public void PlayFootStepWalk()
    {
        // Walk plays at 0.75 volume, run at full; both draw from the same clips.
        footstepSource.volume = .75f;
        footstepSource.clip = footstepClips[(int)Mathf.Floor(Random.value * footstepClips.Length)];
        footstepSource.Play();
    }
    public void PlayFootStepRun()
    {
        footstepSource.volume = 1f;
        footstepSource.clip = footstepClips[(int)Mathf.Floor(Random.value * footstepClips.Length)];
        footstepSource.Play();
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

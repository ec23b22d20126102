/*
 * Sets the Animator's "open" bool to open or close; speed sets the playback rate, and only opening
 * plays the audio.
 */
using UnityEngine;

public class BigAnus : MonoBehaviour {

	public AudioSource audio;
	// Use this for initialization
	void Start () {
		
	}

	public void Open(float speed = 1f) {
		audio.Play();
		this.GetComponent<Animator>().speed = speed;
		GetComponent<Animator>().SetBool("open", true);
	}

	public void Close(float speed = 1f) {
		GetComponent<Animator>().speed = speed;
		GetComponent<Animator>().SetBool("open", false);
	}
}

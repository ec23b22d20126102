/*
 * Shows progress as a row of images, with the first progress entries set to fullTexture and the
 * rest to emptyTexture; numeric keypad keys 0 to 5 set progress directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressPanel : MonoBehaviour {

	public Image[] items;

	private int _progress = 0;
	public int progress {
		get {
			return _progress;
		}
		set {
			Debug.Log ("setting progress: " + value);
			_progress = value;
			UpdateItems();
		}
	}

	public Sprite fullTexture;
	public Sprite emptyTexture;

	// Use this for initialization
	void Start () {
		progress = 0;
	}

	void UpdateItems () {
		for (int i=0; i<items.Length; i++) {
			// E.g. progress 3 with five items fills items 0 to 2; values above the item count fill
			// all, and zero or less fills none.
			if (_progress > i) {
				items[i].overrideSprite = fullTexture;
			}
			else {
				items[i].overrideSprite = emptyTexture;
			}
		}
	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.Keypad0)) {
			progress = 0;
		}
		if (Input.GetKeyDown(KeyCode.Keypad1)) {
			progress = 1;
		}
		if (Input.GetKeyDown(KeyCode.Keypad2)) {
			progress = 2;
		}
		if (Input.GetKeyDown(KeyCode.Keypad3)) {
			progress = 3;
		}
		if (Input.GetKeyDown(KeyCode.Keypad4)) {
			progress = 4;
		}
		if (Input.GetKeyDown(KeyCode.Keypad5)) {
			progress = 5;
		}
	}
}

/*
 * When the input field finishes editing, checks the text against codes. A match stores an unlock
 * value in Config, shows the matching sprite and comment, hides the input button and plays the
 * chip animations. No match shows the last entry of comments.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class PromoCodeProcessor : MonoBehaviour
{
	public Text txt_input;
	public Text txt_feedback;
	public Text txt_continuebutton;
    public GameObject inputButton;
    public GameObject chipEmitterParent;
    public GameObject[] chipBagParents;
	public Dictionary<int, Config.DORITOSUNLOCK> unlockChips = new Dictionary<int, Config.DORITOSUNLOCK>();
	public InputField codeInputField;
    public string[] codes;
	public string[] comments;
	public Image spriteContainer;
	public Sprite[] chipSprite;
	private int curUnlockIndex;
	private bool hasPlayed = false;
	private bool firstPlay = true;

	// Use this for initialization
	void Start ()
	{
		// Keys 0 to 4 hold unlock values, and CompareCode reads key i+1, so the first code (i 0)
		// unlocks CHEESE; ObjectPool.Start later reads this Config value to pick its prefab.
		unlockChips.Add(0, Config.DORITOSUNLOCK.REGULAR);
		unlockChips.Add(1, Config.DORITOSUNLOCK.CHEESE);
		unlockChips.Add(2, Config.DORITOSUNLOCK.COOL);
		unlockChips.Add(3, Config.DORITOSUNLOCK.PAPRIKA);
		unlockChips.Add(4, Config.DORITOSUNLOCK.PEPPER);
		txt_input = txt_input.GetComponent<Text>();
		codeInputField.onEndEdit.AddListener((a) => { CompareCode();} );        
	}

	public void CompareCode(){
		bool gotACode = false;
		for (int i = 0; i < codes.Length; i++) {
			// The comparison is exact and case-sensitive, and the first matching code wins.
			if (txt_input.text.Equals (codes [i])) {
				gotACode = true;
				curUnlockIndex = i;
				Config.DoritosUnlock = unlockChips[i+1]; // start at next chip
				// Sprite and comment are picked by i itself, not i+1.
				spriteContainer.sprite = chipSprite[curUnlockIndex];
				txt_feedback.text = comments [curUnlockIndex];
				txt_continuebutton.text = "PLAY GAME_";
				PlayAnim();
				break;
			}
		}
		if (!gotACode) {
			txt_feedback.text = comments[comments.Length-1];
		} else {
			inputButton.SetActive(false);
		}
	}

    private void PlayAnim()
    {
        foreach (GameObject go in chipBagParents)
        {
            DOTweenAnimation[] dotAnims = go.GetComponentsInChildren<DOTweenAnimation>();
            foreach (DOTweenAnimation anim in dotAnims)
            {
                anim.DOPlayAllById("play");
            }
        }

            // The emitter is enabled first because GetComponentsInChildren without includeInactive
            // skips inactive objects.
            if(!chipEmitterParent.activeSelf){
                chipEmitterParent.SetActive(true);
            }
            ChipRandomFly[] chipAnims = chipEmitterParent.GetComponentsInChildren<ChipRandomFly>();
            foreach (ChipRandomFly anim in chipAnims)
            {
                anim.PlayAnimation();
            }
              
    }



}

/*
 * Starts all child spears after their own delays and hides them again. Init first runs one second
 * after Start. Delayed starts are tagged with this object's name, so Init can cancel any that are
 * still pending.
 */
using UnityEngine;
using DG.Tweening;

public class SpearController : MonoBehaviour {
	private Spear[] spears;
	// Use this for initialization
	void Start () {
		spears = GetComponentsInChildren<Spear>();
		Invoke("Init",1);
	}
	
	public void Init(){
		DOTween.Kill(gameObject.name);
		foreach(Spear spear in spears){
			spear.Init();
			spear.gameObject.SetActive(false);
		}
	}
	
	public void Play(){
		foreach(Spear spear in spears){
			spear.gameObject.SetActive(true);
			DOVirtual.DelayedCall(spear.delay,spear.SpikeOut)
				.SetId(gameObject.name);
		}
	}
	
	public void Stop(){
		foreach(Spear spear in spears){
			spear.gameObject.SetActive(false);
		}
		this.enabled = false;
	}
}

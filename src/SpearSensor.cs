using UnityEngine;
using DG.Tweening;

/// <summary>
/// Fires its child spears when anything enters its sphere trigger, then disables the trigger until
/// Activate is called.
/// </summary>
public class SpearSensor : MonoBehaviour {
	private Spear[] spears;
	
	public float delay =0.1f;

	void OnTriggerEnter(Collider other){
		Deactivate();
		for(int i=0; i<spears.Length; i++){
			var spear = spears[i];
			// Spears fire staggered: with delay 0.1 the third spear starts 0.2 s after the first.
			DOVirtual.DelayedCall(delay*i,spear.SpikeOut);
		}
	}
	
	public void Activate(){
		this.GetComponent<SphereCollider>().enabled=true;
	}
	
	public void Deactivate(){
		this.GetComponent<SphereCollider>().enabled=false;
	}

	// Use this for initialization
	void Awake () {
		spears = GetComponentsInChildren<Spear>();
		Reset();
	}
	
	public void Reset(){
		foreach(Spear spike in spears){
			spike.Init();
		}
	}

}

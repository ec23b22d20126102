/*
 * On LOWEND devices, during Awake, swaps mat_LQ in as the shared material of this object's
 * MeshRenderer and TrailRenderer, whichever of them exist.
 */
using UnityEngine;

public class MaterialManager : MonoBehaviour {

	public Material mat_LQ;

	void Awake() {
		if (Config.deviceName == Config.Devicenames.LOWEND) {
			if (GetComponent<MeshRenderer> () != null) {
				GetComponent<MeshRenderer> ().sharedMaterial = mat_LQ;
			}
			if (GetComponent<TrailRenderer> () != null) {
				GetComponent<TrailRenderer> ().sharedMaterial = mat_LQ;
			}		
		}
	}
}

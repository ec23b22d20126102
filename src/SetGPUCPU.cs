/*
 * Sets fixed OVRPlugin GPU and CPU levels, 1 and 3, when this object awakes.
 */
using UnityEngine;

public class SetGPUCPU : MonoBehaviour {

	void Awake () {
		OVRPlugin.gpuLevel = 1;
		OVRPlugin.cpuLevel = 3;        
	}
}

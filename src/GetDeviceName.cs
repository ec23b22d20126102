/*
 * In Awake, sets Config.deviceName to LOWEND for device models containing SM-N910 or SM-G920, and
 * to HIGHEND for all others.
 */
using UnityEngine;

public class GetDeviceName : MonoBehaviour {

	void Awake () {
		if (SystemInfo.deviceModel.Contains("SM-N910") || SystemInfo.deviceModel.Contains("SM-G920")) {
			Config.deviceName = Config.Devicenames.LOWEND;
		} else {
			Config.deviceName = Config.Devicenames.HIGHEND;
			Debug.Log ("Highend");
		}
	}

}

/*
 * Drives every SpearSensor under the assigned group. Start and Init pull each sensor's spears back
 * to the retracted point. Play enables the sensors' triggers and Stop disables them, so sensors
 * can only fire between Play and Stop.
 */
using UnityEngine;

public class SpearSensorController : MonoBehaviour, ISceneController {
	public GameObject sensorGroup;
	
	private SpearSensor[] sensors;
	
	// Use this for initialization
	void Start () {
		sensors = sensorGroup.GetComponentsInChildren<SpearSensor>();
		Debug.Log("numSensors: "+sensors.Length);
		foreach(SpearSensor sensor in sensors)
		{
			sensor.Reset();
		}
	}
	
	public void Play(){
		foreach(SpearSensor sensor in sensors)
		{
			sensor.Activate();
		}
	}
	
	public void Init(){
		Debug.Log("spearcontroller init");
		foreach(SpearSensor sensor in sensors)
		{
			sensor.Reset();
		}
	}
	
	public void Stop(){
		foreach(SpearSensor sensor in sensors)
		{
			sensor.Deactivate();
		}
	}
}

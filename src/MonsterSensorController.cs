/*
 * Finds every MonsterSensor under sensorGroup at Start and forwards the scene's Init and Stop
 * calls to each; Play does nothing.
 */
using UnityEngine;

public class MonsterSensorController : MonoBehaviour, ISceneController
{

	public GameObject sensorGroup;
	MonsterSensor[] sensors;

	// Use this for initialization
	void Start () 
	{
		sensors = sensorGroup.GetComponentsInChildren<MonsterSensor>();
	}

	public void Init()
	{
		foreach (MonsterSensor ms in sensors)
		{
			ms.Init();
		}
	}
    public void Play()
    {

    }
    public void Stop()
    {
        foreach (MonsterSensor ms in sensors)
        {
            ms.Stop();
        }
    }
}

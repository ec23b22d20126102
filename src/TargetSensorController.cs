using UnityEngine;

/// <summary>
/// Wires every TargetSensor under the group to award points on each hit. Play, Init and Stop are
/// forwarded to the sensors as trigger enable, reset and disable.
/// </summary>
public class TargetSensorController : MonoBehaviour, ISceneController {
    public GameObject sensorGroup;

    private TargetSensor[] sensors;

    // Use this for initialization
    void Start () {
        sensors = sensorGroup.GetComponentsInChildren<TargetSensor>();
        foreach (TargetSensor sensor in sensors)
        {
            sensor.Reset();
            sensor.OnTargetHit = OnTargetHit;
        }
    }

    void OnTargetHit(TargetSensor sensor, Targethit target)
    {
        // Points grow with the sensor's hit count, which is read after it was incremented: the
        // first hit gives 250, the second 500 and the third 750.
        LevelController.instance.AddPoints(sensor.numShot * Targethit.POINTS, target.transform.position, target.transform.parent, string.Empty);
    }

    public void Play()
    {
        foreach (TargetSensor sensor in sensors)
        {
            sensor.Activate();
        }
    }
    
    public void Init()
    {
        foreach (TargetSensor sensor in sensors)
        {
            sensor.Reset();
        }
    }

    public void Stop()
    {
        foreach (TargetSensor sensor in sensors)
        {
            sensor.Deactivate();
        }
    }
}

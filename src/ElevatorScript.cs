using UnityEngine;

/// <summary>
/// The platform the rig rides on; PlatformController parents the rig to it and it to the path.
/// </summary>
public class ElevatorScript : MonoBehaviour {
}

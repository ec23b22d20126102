// Stand-in for the Google VR SDK (GvrViewer): the head pose, which the host's input sets.
using UnityEngine;

public class GvrViewer
{
    static GvrViewer instance;
    public static GvrViewer Instance => instance ??= new GvrViewer();

    public Pose3D HeadPose { get; set; } = new Pose3D();
}

public class Pose3D
{
    public Quaternion Orientation { get; set; } = Quaternion.identity;
}

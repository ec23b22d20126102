// Stand-in for the Oculus VR plug-in (OVRPlugin): the headset's performance levels.
public static class OVRPlugin
{
    public static int gpuLevel;
    public static int cpuLevel;
}

// Stand-in for the distortion camera effect (DistortionEffect): its strength over time.
using UnityEngine;

public class DistortionEffect : MonoBehaviour
{
    public float amount;

    // Distorts by amount for duration seconds, then stops.
    public void DoDistort(float amount, float duration)
    {
        this.amount = amount;
        CancelInvoke("StopDistort");
        Invoke("StopDistort", duration);
    }

    void StopDistort() { amount = 0; }
}

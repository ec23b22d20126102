/*
 * Starts the fall-spin reaction on a collider tagged Player that enters this trigger.
 */
using UnityEngine;

public class FallSpin : MonoBehaviour
{
    void Start()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            other.gameObject.GetComponent<VivePlayerCollision>().OnFallSpin();
        }
    }
}

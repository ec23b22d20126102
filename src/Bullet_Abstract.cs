/*
 * Base for bullets: Play launches, Reset restores, and AddRelativeVelocity adds motion.
 */
using UnityEngine;

public abstract class Bullet_Abstract : MonoBehaviour {

    public abstract void AddRelativeVelocity(Vector3 vel);
    public abstract void Play();
    public abstract void Reset();

}

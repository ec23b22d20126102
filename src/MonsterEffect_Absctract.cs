/*
 * Base for hit effects; delay is read by subclasses that defer their effect after Hit.
 */
using UnityEngine;
using DG.Tweening;

public abstract class MonsterEffect_Absctract : MonoBehaviour
{
    public float delay;

    public abstract void Hit(Vector3 hitPos);
    public abstract void Reset();

    private void Start()
    {
    }

    private void Update()
    {
    }
}

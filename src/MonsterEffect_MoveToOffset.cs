/*
 * Captures the local position in Awake; Hit waits delay in scaled time and then tweens by offset
 * from wherever the object is at that moment, while Reset snaps back to the captured position.
 */
using UnityEngine;
using DG.Tweening;

public class MonsterEffect_MoveToOffset : MonsterEffect_Absctract
{
    private Vector3 startingPos;
    public Vector3 offset;
    public float duration;
    public Ease ease;
    void Awake()
    {
        startingPos = transform.localPosition;
    }

    public override void Hit(Vector3 hitPos)
    {
        DOVirtual.DelayedCall(delay, DoEffect, false);
    }
    public override void Reset()
    {
        transform.localPosition = startingPos;
    }

    private void DoEffect()
    {
        transform.DOLocalMove(transform.localPosition+offset,duration).SetEase(ease);
    }
}

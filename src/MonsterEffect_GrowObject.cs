/*
 * Remembers targetObject's authored scale, then Start shrinks it to zero through Reset; Hit waits
 * delay and tweens back to the authored scale, while Reset cancels a pending Grow and a running
 * tween before zeroing it.
 */
using UnityEngine;
using DG.Tweening;

public class MonsterEffect_GrowObject : MonsterEffect_Absctract
{
    public Transform targetObject;
    public Ease ease;
    public float duration;

    private Vector3 bigScale;
    private Vector3 smallScale=Vector3.zero;

   
    private void Start()
    {
        bigScale = targetObject.localScale;
        Reset();
    }

    public override void Hit(Vector3 hitPos)
    {
        Invoke("Grow",delay);
    }
    public override void Reset()
    {
        CancelInvoke("Grow");
        targetObject.DOKill();
        targetObject.localScale = smallScale;
    }

    private void Grow()
    {
        targetObject.DOScale(bigScale, duration).SetEase(ease);
    }
}

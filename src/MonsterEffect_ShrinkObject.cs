/*
 * Hit waits delay and tweens targetObject to scaleTo; Reset restores the scale recorded in Start
 * only when hasReset is set, otherwise the changed scale stays.
 */
using UnityEngine;
using DG.Tweening;

public class MonsterEffect_ShrinkObject : MonsterEffect_Absctract
{
    public Transform targetObject;
    public Ease ease;
    public float duration;


    private Vector3 baseScale;
    public Vector3 scaleTo;
    public bool hasReset;

    void Start()
    {
        baseScale = targetObject.localScale;
    }

    public override void Hit(Vector3 hitPos)
    {
        Invoke("Shrink",delay);
    }

    public override void Reset()
    {
        if (hasReset)
        {
            targetObject.localScale = baseScale;
        }
    }

    private void Shrink()
    {
        targetObject.DOScale(scaleTo, duration).SetEase(ease);
    }
}

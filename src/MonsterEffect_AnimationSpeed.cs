/*
 * On Hit, after delay seconds, eases the Animator speed to otherSpeed; Reset cancels any pending
 * change and restores normalSpeed.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(Animator))]
public class MonsterEffect_AnimationSpeed : MonsterEffect_Absctract {


    public float normalSpeed = 1;
    public float otherSpeed = 0.5f;
    public float changeDuration = 0;

    public bool resetHasDuration = false;

    Animator anim;

    void Start()
    {
        anim = GetComponent<Animator>();
        
    }

    public override void Hit(Vector3 hitPos)
    {
        Invoke("ChangeAnimSpeed", delay);
        
    }

    public override void Reset()
    {
        CancelInvoke("ChangeAnimSpeed");
        // Kills the running tween before restoring the speed, so the tween cannot overwrite
        // normalSpeed afterwards.
        this.DOKill();
        anim.speed = (normalSpeed);
    }

    void ChangeAnimSpeed()
    {
        // Tagged with this so that Reset's DOKill finds it.
        DOTween.To(() => anim.speed, x => anim.speed = x, otherSpeed, changeDuration)
        .SetEase(Ease.OutExpo).SetTarget(this);
    }

}

/*
 * Hit eases the Animator to a stop after delay seconds; Reset cancels this and restores speed 1.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(Animator))]
public class MonsterEffect_FreezeAnim : MonsterEffect_Absctract {


    Animator anim;

    void Start()
    {
        anim = GetComponent<Animator>();
        
    }

    public override void Hit(Vector3 hitPos)
    {
        Invoke("Freeze", delay);
        
    }

    public override void Reset()
    {
        CancelInvoke("Freeze");
        this.DOKill();
        DOTween.To(() => anim.speed, x => anim.speed = x, 1, 0);
    }

    void Freeze()
    {
        // Eases speed to 0 over two seconds and tags the tween with this so Reset's DOKill stops
        // it.
        DOTween.To(() => anim.speed, x => anim.speed = x, 0, 2)
        .SetEase(Ease.OutExpo).SetTarget(this);
    }

}

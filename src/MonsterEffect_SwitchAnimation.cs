/*
 * Sets the animTriggerName trigger on the Animator delay seconds after a hit; Reset sets the idle
 * trigger.
 */
using UnityEngine;

public class MonsterEffect_SwitchAnimation : MonsterEffect_Absctract {


    Animator anim;
    /// <summary>
    /// Must match a trigger parameter in the Animator controller.
    /// </summary>
    public string animTriggerName;

    void Start()
    {
        anim = GetComponent<Animator>();
        
    }

    public override void Hit(Vector3 hitPos)
    {
        Invoke("SwitchAnim", delay);
        
    }

    public override void Reset()
    {
                    
        anim.SetTrigger("idle");
    }

    void SwitchAnim()
    {
        anim.SetTrigger(animTriggerName);
    }

}

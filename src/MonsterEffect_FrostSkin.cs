/*
 * Drives the renderer's second material through its _Cutoff float: Start sets it to 1 with a
 * zero-length tween, Hit waits delay then tweens it to 0 over two seconds, and Reset cancels the
 * wait and tween before returning it to 1.
 */
using UnityEngine;
using DG.Tweening;

public class MonsterEffect_FrostSkin : MonsterEffect_Absctract
{
    private Material[] mats;
    private Material frostMat;


    private void Start()
    {
        mats = GetComponent<Renderer>().materials;
        frostMat = mats[1];

        frostMat.DOFloat(1f, "_Cutoff", 0f);
    }

    public override void Hit(Vector3 hitPos)
    {
        Invoke("FreezeSkin",delay);
    }
    public override void Reset()
    {
        CancelInvoke("FreezeSkin");
        frostMat.DOKill();
        frostMat.DOFloat(1f, "_Cutoff", 0f);
    }

    private void FreezeSkin()
    {
        frostMat.DOFloat(0f, "_Cutoff", 2f).SetEase(Ease.OutExpo);
    }
}

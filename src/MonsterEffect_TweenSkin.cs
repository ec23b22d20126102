/*
 * Tweens _Cutoff on the renderer's second material: Start sets it to 1 with a zero-length tween,
 * Hit waits delay then tweens it to endValue with the chosen duration and ease, and Reset returns
 * it to 1.
 */
using UnityEngine;
using DG.Tweening;

public class MonsterEffect_TweenSkin : MonsterEffect_Absctract
{
    private Material[] mats;
    private Material frostMat;

    public float endValue;
    public float duration;
    public Ease ease;


    void Start()
    {
        mats = GetComponent<Renderer>().materials;
        frostMat = mats[1];

        frostMat.DOFloat(1f, "_Cutoff", 0f);
    }

    public override void Hit(Vector3 hitPos)
    {
        Invoke("ChangeSkin", delay);
    }
    public override void Reset()
    {
        frostMat.DOFloat(1f, "_Cutoff", 0f);
    }

    private void ChangeSkin()
    {
        frostMat.DOFloat(endValue, "_Cutoff", duration).SetEase(ease);
    }

}

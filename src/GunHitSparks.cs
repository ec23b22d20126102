/*
 * Plays a hit effect on two child transforms. f_PlayHit grows the energy field to 0.9 and back
 * over 1.2 s, while the core shrinks to 0.01 and fades out. Reset kills the stored scale tweens
 * before restoring both scales to 0.1 and the core alpha to 0.2, so running tweens can't overwrite
 * the restored sizes.
 */
using UnityEngine;
using DG.Tweening;

public class GunHitSparks : MonoBehaviour
{
    public Transform energyField;
    public Transform core;

    private Tweener energyFieldTween, coreTween;

    private Color col_core;

    // Use this for initialization
    void Start()
    {
        core.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        energyField.localScale = new Vector3(0.1f, 0.1f, 0.1f);
    }

    public void f_PlayHit()
    {
        // Two Yoyo loops mean one outward pass and one return, 0.6 s each.
        energyFieldTween = energyField.DOScale(Vector3.one * 0.9f, 0.6f).SetEase(Ease.InOutExpo).SetLoops (2, LoopType.Yoyo);
        coreTween = core.DOScale(Vector3.one * 0.01f, 0.4f).SetEase(Ease.InOutExpo).SetLoops(1, LoopType.Yoyo);

        core.GetComponent<Renderer>().material.DOFade(0, 0.2f);
       
    }

    public void Reset()
    {
        Cleanup();

        core.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        energyField.localScale = new Vector3(0.1f, 0.1f, 0.1f);

        core.GetComponent<Renderer>().material.DOFade(0.2f, 0.01f);
        
    }

    void Cleanup()
    {
        energyFieldTween.Kill();
        coreTween.Kill();
    }
}

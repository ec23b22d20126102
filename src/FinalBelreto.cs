/*
 * Replaces the base pickup with a slower, fixed-size crumble. Entering the trigger sets
 * animationSpeedFactor to 10 and animationScale to 1, fires OnPickedUp, then calls Crumble.
 * Crumble runs only once per object, guarded by the crumbled flag. It shows the chunks and starts
 * DoWhirlWind, which spins each chunk, darts it out and back, and schedules EatTheChippys to
 * shrink and recolour the chunks. OnPartPickedUp stops a chunk's tweens and awards 250 points at
 * its position.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class FinalBelreto:Belreto
{
    private Vector3 _pickupTargetPos;
    private void OnTriggerEnter(Collider other) 
    {
        animationSpeedFactor = 10;
        _pickupTargetPos = MainController.instance.GetActiveCameraTransform().position;
        animationScale = 1f;
		// Disabling the collider first keeps a second overlap from running the pickup again while
		// the chunks are still animating.
		GetComponent<SphereCollider>().enabled = false;
		if(OnPickedUp != null)
        {
            Debug.Log("PickedUp Belreto");
            OnPickedUp(gameObject);
        }
		Crumble();
	}

    protected override void Crumble()
    {
        if(crumbled == false)
        {
            ShowChunks();
            crumbled = true;
            grabOffset = Vector3.zero;
            DoWhirlWind();
        }

    }

    private void OnPartPickedUp(Transform chunk)
    {
        DOTween.Kill(chunk.parent);
        DOTween.Kill(chunk);
        LevelController.instance.AddPoints(250, chunk.position, transform.parent, string.Empty);
        
    }
    protected override void DoWhirlWind()
    {

        foreach (Transform chunk in chunks)
        {
            if (chunk == transform || chunk == bigBelreto)
            {
                continue;
            }
           

            // do a whirl wind call first
            float rnd = UnityEngine.Random.value;

            // The angle is added to the current rotation. With factor 10 it is between 760 and
            // 1760 degrees, spread over 9 seconds.
            chunk.DOLocalRotate(new Vector3(0, UnityEngine.Random.value * 1000 + 360 + animationSpeedFactor * 40, 0), 0.9f*animationSpeedFactor, RotateMode.LocalAxisAdd).SetEase(Ease.InOutSine);

            float dist = 0.3f*animationScale;

            Sequence mySequence = DOTween.Sequence();
            Vector3 target = (UnityEngine.Random.insideUnitSphere * dist) ;
            mySequence.Append(chunk.DOLocalMove(target , 0.2f + UnityEngine.Random.value * 0.4f).SetEase(Ease.InOutSine));
            // Each chunk darts to a random point within 0.3 units over 0.2 to 0.6 s. At factor 10
            // it then takes 4 seconds to return to its origin.
            mySequence.Append(chunk.DOLocalMove(Vector3.zero, 0.4f*animationSpeedFactor).SetEase(Ease.InSine));
            mySequence.Play();
        }

        // At factor 10 the eating starts after 3 seconds, while the chunks are still on their way
        // back.
        DOVirtual.DelayedCall(0.3f * animationSpeedFactor, EatTheChippys);

    }

    protected override void EatTheChippys()
    {
        
        
        // The loop starts at index 1, so chunks[0] is neither shrunk nor recoloured. Each later
        // chunk starts 0.01 s after the one before it.
        for (int i = 1; i < chunks.Length; i++) {
            float flatten = isFinalBelreto ? 1 : 0;
            // When isFinalBelreto is set, the shrink takes 1.5 s instead of 0.5 s.
            chunks[i].DOScale(Vector3.zero, 0.5f + flatten).SetDelay(i*0.01f).SetEase(Ease.InBack);
            // Fade out

            Sequence mySequence = DOTween.Sequence();
            Material mat = chunks[i].GetComponent<Renderer>().material;
            mySequence.Append(mat.DOColor(glowColor1, "_Color", 0.2f ).SetEase(Ease.Linear));
            mySequence.Append(mat.DOColor(glowColor2, "_EmissionColor", 0.2f).SetEase(Ease.Linear));
                          
            mySequence.SetDelay(i*0.01f);
            mySequence.Play();
        }
    }

    void Update()
    {
    }


}

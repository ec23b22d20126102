/*
 * Bullet effects as components: Play runs at launch, Hit on collision and Reset before reuse. For
 * the particle and audio effects, isHitEffect decides whether the effect fires at launch or on
 * hit, in each case after delay seconds. The collider effect turns its sphere collider off on hit
 * and back on in Reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class BulletEffect_Abstract : MonoBehaviour {

    public float delay;
    public bool isHitEffect;

    public abstract void Play();
    public abstract void Hit();
    public abstract void Reset();
    

}

public class BulletEffect_HideSphereCollider : BulletEffect_Abstract
{

    public SphereCollider col;

    public override void Play()
    {
        // do nothing
    }

    public override void Hit()
    {
        // This runs on every Hit whatever isHitEffect says.
        col.enabled = false;
    }

    public override void Reset()
    {
        col.enabled = true;
    }
}

public class BulletEffect_Particle : BulletEffect_Abstract {

    public ParticleSystem partSys;

    public override void Play() {
        if (!isHitEffect) {
            StartCoroutine(DoEffect(delay));
        }
        
    }
    public override void Hit() {
        if (isHitEffect) {
            StartCoroutine(DoEffect(delay));
        }
    }
    public override void Reset() {
        partSys.Stop();

    }

    /// <summary>
    /// The coroutine waits delay seconds before it plays; Reset only stops the particle system.
    /// </summary>
    IEnumerator DoEffect(float delayTime) {
        yield return new WaitForSeconds(delayTime);
        partSys.Play();
    
    }
}

public class BulletEffect_PlayAudio : BulletEffect_Abstract
{
    public AudioSource audioSource;
    public AudioClip[] audioClips;

    public override void Play()
    {
        if (!isHitEffect)
        {
            StartCoroutine(DoEffect(delay));
        }

    }
    public override void Hit()
    {
        if (isHitEffect)
        {
            StartCoroutine(DoEffect(delay));
        }
    }
    public override void Reset()
    {
        //do nothing

    }

    IEnumerator DoEffect(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        
        // An empty clip array plays nothing.
        if (audioClips.Length > 0) {

            // The int Range excludes its upper bound, so any clip index from 0 to Length minus 1
            // can be chosen.
            audioSource.PlayOneShot(audioClips[UnityEngine.Random.Range(0, audioClips.Length)]);
        }
    }
}

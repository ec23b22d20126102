/*
 * A projectile. Play launches it along its up axis, grows the rotator, slows its spin and
 * schedules Cleanup after aliveDuration. The first collision hides the plasma balls, fades the
 * trails, stops the body and reschedules Cleanup for one second later. Monster or Target hits also
 * make the body kinematic and pick a hit clip; other hits pick a miss clip. Cleanup deactivates
 * the object, and Reset makes it ready for another Play.
 */
using UnityEngine;
using DG.Tweening;

public class Bullet : Bullet_Abstract {

	public float speed = 40.0f;
	private AudioSource source;

	public AudioClip[] hitClips;
	public AudioClip[] missClips;

	public GameObject hitEffect;

	private float startTime;
	private float aliveDuration = 2.0f; 

	public int maxBounces = 1;
    private Vector3 plasmaScale = new Vector3(0.75f, 1.5f, 0.75f);

    public TrailRenderer trailLeft;
    public TrailRenderer trailRight;
    public Rotate rotator;
    public Transform plasmaballLeft;
    public Transform plasmaballRight;

    /// <summary>
    /// Counts collisions since the last Reset; it controls the first-hit effects, the spark limit
    /// and when the collider is turned off.
    /// </summary>
    private int numHits = 0;

    private Tweener rotatorTween;
    private Tween cleanupTween;

    private float rotatorSpeed;


	// Use this for initialization
	void Start () {
        // Keeps the rotator speed set in the inspector, because Play tweens rotator.speed toward a
        // fraction of it.
        rotatorSpeed = rotator.speed;
		source = GetComponent<AudioSource> ();

        
        

    }

    public override void Play() {
        GetComponent<Rigidbody>().velocity = transform.up * speed;

        rotator.transform.DOScale(Vector3.one * 3f, 0.2f).SetEase(Ease.InSine); ;
        
        // With a stored speed of 1200, the spin eases down to 240 over two seconds.
        float targetRotatorSpeed = rotatorSpeed * 0.2f;

        rotatorTween = DOTween.To(() => rotator.speed, x => rotator.speed = x, targetRotatorSpeed, 2f);
        
        startTime = Time.time;
        // The handle is kept so that a first hit or a Reset can kill this timer.
        cleanupTween = DOVirtual.DelayedCall(aliveDuration, Cleanup);
    }

    public override void AddRelativeVelocity(Vector3 v) {
        // do nothing
    }

    private bool firstHit;

	// Update is called once per frame
	void Update () {
        
	}

	void OnCollisionEnter (Collision collision) {
        // Only the first contact point's collider tag is checked.
        if (collision.contacts[0].otherCollider.gameObject.tag == "Monster" || collision.contacts[0].otherCollider.gameObject.tag == "Target") {
            GetComponent<SphereCollider>().enabled = false;
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            GetComponent<Rigidbody>().isKinematic = true;
            // Random index from 0 to Length minus 1.
            source.clip = hitClips[UnityEngine.Random.Range(0, hitClips.Length)];
        }
        else {
            source.clip = missClips[UnityEngine.Random.Range(0, missClips.Length)];
        }

        // The first collision alone stops the visuals and shortens the lifetime; later bounces
        // only play a sound and maybe sparks.
        if (numHits == 0)
        {
            plasmaballLeft.localScale = Vector3.zero;
            plasmaballRight.localScale = Vector3.zero;

            trailLeft.material.DOFade(0f, "_TintColor", 0.5f);
            trailRight.material.DOFade(0f, "_TintColor", 0.5f);
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            // The launch timer is killed so Cleanup comes one second after the first hit, not at
            // the end of the two-second flight.
            cleanupTween.Kill();
            cleanupTween = DOVirtual.DelayedCall(1, Cleanup);

        }

        source.Play();
        
        // Sparks play on the first and second collisions only.
        if (numHits <= 1)
        {
            hitEffect.GetComponent<GunHitSparks>().f_PlayHit();
        }
		numHits++;
		// This is an equality test, so with maxBounces of 1 the collider turns off right after the
		// first collision.
		if (numHits == maxBounces) {
			GetComponent<SphereCollider>().enabled = false;	
		}
	}

    void Cleanup() {
        trailLeft.enabled = false;
        trailRight.enabled = false;

        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<SphereCollider>().enabled = false;
        gameObject.SetActive(false);
    }

	public override void Reset () {
        hitEffect.GetComponent<GunHitSparks>().Reset();
        trailLeft.material.DOKill();
        trailRight.material.DOKill();

        trailLeft.enabled = true;
        trailRight.enabled = true;

        rotator.speed = 1200;
        rotator.transform.localScale = Vector3.one;
        GetComponent<SphereCollider>().enabled = true;


        GetComponent<Rigidbody>().isKinematic = false;
        plasmaballLeft.localScale = plasmaScale;
        plasmaballRight.localScale = plasmaScale;
        numHits = 0;

        // Pending tweens are killed so a Cleanup left over from an earlier flight cannot
        // deactivate the bullet after it is reused.
        rotatorTween.Kill();
        cleanupTween.Kill();

        // A zero-duration fade brings trail alpha straight back to full after the first hit's
        // fade-out.
        trailLeft.material.DOFade(1f, "_TintColor", 0f);
        trailRight.material.DOFade(1f, "_TintColor", 0f);
	}
}

/*
 * Fires pooled bullets on Space presses. Update turns the key state into per-frame flags and, on a
 * press, calls DoFire with the left tip's rotation. DoFire checks for a full charge and the
 * holster tag, empties the charge and calls ShootBullet. ShootBullet plays a random clip, places
 * and starts a pooled bullet, notifies OnGunFired, plays the gun animation and tweens the charge
 * back up.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(AudioSource))]
public class Gun : MonoBehaviour
{

	AudioSource audioSource;
	public GameObject tipLeft;
	public GameObject tipRight;
	public GameObject bullet;
	public Transform bulletOrigin;

	public int handID;

	private bool canShoot = true;

	private float charged = 1f;
	public float rechargeTime = 1f;

	float vibrateTime = 10f;
	float vibrateDuration = 1f;
	float hapticPulseStr = 5000f;

	GunAnimation gunAnimation;

	public AudioClip[] fireClips;

	public ObjectPool bulletPool;

	bool controlDown = false;
	bool controlUp = false;
	bool controlHold = false;

	public GunFiredDelegate OnGunFired;
	public delegate void GunFiredDelegate(Bullet_Abstract bullet);

	// Use this for initialization
	void Start()
	{
		gunAnimation = GetComponent<GunAnimation>();

		audioSource = GetComponent<AudioSource>();


	}

	void Awake()
	{

	}

	// Update is called once per frame
	void Update ()
	{
		// Clearing the flags each frame makes a press count only on the frame it happens.
		controlDown = false;
		controlUp = false;
		controlHold = false;

		if (Input.GetKeyDown(KeyCode.Space))  {
			controlDown = true;

		}

		if (Input.GetKeyUp(KeyCode.Space)) {
			controlUp = true;

		}

		if (Input.GetKey(KeyCode.Space)) {
			controlHold = true;
		}

		if (controlDown) {
			DoFire(tipLeft.transform.rotation);
		}


	}

	public bool DoFire(Quaternion dir)
	{

        // The exact comparison works because the recharge tween ends at 1 and the empty-pool path
        // sets 1 directly. With rechargeTime 1, a second press within a second is refused. A gun
        // whose grandparent is tagged Holster cannot fire.
        if (charged == 1 && canShoot && transform.parent.parent.tag != "Holster")
        {
            charged = 0;
            ShootBullet(dir);
            return true;
        } else
            return false;

	}

    private void ShootBullet(Quaternion dir)
    {
        audioSource.clip = fireClips[Random.Range(0, fireClips.Length)];
        audioSource.Play();

        GameObject bull = bulletPool.GetPooledObject();


        if (bull != null)
        {

            // Reset runs before the bullet is placed and activated, and Play runs only after
            // activation.
            bull.GetComponent<Bullet_Abstract>().Reset();
            bull.transform.position = bulletOrigin.position;
            bull.transform.rotation = dir;

            bull.SetActive(true);
            bull.GetComponent<Bullet_Abstract>().Play();

            if (OnGunFired != null)
                OnGunFired(bull.GetComponent<Bullet_Abstract>());
            gunAnimation.Fire();

            // Charge tweens back to 1 over rechargeTime; with the pool empty it is restored at once.
            DOTween.To(() => { return charged; }, x => { charged = x; }, 1, rechargeTime);
        }
        else
        {
            Debug.Log("NO BULLET");
            charged = 1;
        }
    }


}

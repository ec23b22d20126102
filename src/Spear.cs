/*
 * Moves one spike between a retracted point and its placed position. Init records the scene
 * position as the out point and a point spike_length back along forward as the in point. SpikeOut
 * pushes the spike out and plays a stab sound on arrival, and SpikeIn pulls it back. With doOnce
 * cleared, delayed calls chain the two into a loop. With doOnce set it goes out only, and
 * returnHome makes it go out, retract once and stop.
 */
using UnityEngine;
using DG.Tweening;

public class Spear : MonoBehaviour {
	public AudioClip[] spikeStabSound;
	public AudioClip[] spikeRetractSounds;

	private AudioSource audio;

	public float delay;
	public float volumeFactor = 1;
	
	Vector3 inPos = Vector3.zero;
	Vector3 outPos;
	public bool doOnce = true;
	
	public float spike_length = 10;
	public bool returnHome;
	
	private float OUT_DURATION = 0.30f;
	private float OUT_WAIT = 10;
	private float IN_DURATION = 2.5f;
	private float IN_WAIT = 1;
	
	private int instanceId;
	// Use this for initialization
	void Start () {
		instanceId = Mathf.RoundToInt(UnityEngine.Random.value*999999);
		audio = transform.GetChild(0).GetComponent<AudioSource>();
	}
	
	public void Init(){
		// inPos starts at zero, so only the first call captures both points; later calls just snap
		// back to the stored in point.
		if(inPos == Vector3.zero){
			outPos = transform.position;
			inPos = outPos - transform.forward*spike_length;
		}
		DOTween.Kill(instanceId);
		transform.position = inPos;
	}
	
	public void SpikeOut(){

		// Durations scale with length relative to 9 units: a 10-unit spike moves out in 0.30 * 10
		// / 9 ≈ 0.33 s.
		var dur = OUT_DURATION * (spike_length / 9.0f);
		transform.DOMove(outPos,dur).SetEase(Ease.Linear);

		Invoke("PlayStabSound",dur);

		transform.DORotate(new Vector3(0,0,360),2f,RotateMode.LocalAxisAdd)
				.SetEase(Ease.OutExpo);
		if(!doOnce||returnHome)
			DOVirtual.DelayedCall(dur+OUT_WAIT,SpikeIn).SetId(gameObject.name).SetTarget(this);
		
	}
	
	void SpikeIn(){
		var dur = IN_DURATION * (spike_length / 9.0f);
		transform.DOMove(inPos,dur)
			.SetEase(Ease.InCubic)
			.SetId(instanceId);
		
		audio.volume = 0.6f*volumeFactor;
		audio.PlayOneShot(spikeRetractSounds[UnityEngine.Random.Range(0, spikeRetractSounds.Length)]);
		if(!returnHome)
			DOVirtual.DelayedCall(dur+IN_WAIT,SpikeOut).SetId(gameObject.name).SetTarget(this);
	}

	void OnDestroy(){
		this.DOKill();
	}

	void PlayStabSound(){
		audio.volume = 1*volumeFactor;
		audio.PlayOneShot(spikeStabSound[UnityEngine.Random.Range(0, spikeStabSound.Length)]);
	}
	void OnCollisionEnter(Collision col)
	{
		
		foreach(ContactPoint contact in col.contacts)
		{
			if (contact.otherCollider.tag == "Player")
			{
				contact.otherCollider.gameObject.SendMessage("OnHitSpear",contact.point);
				break;
			}
		}
	}

}

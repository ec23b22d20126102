/*
 * Runs a reusable variant of the base crumble object. Each enable re-enables the sphere collider
 * and pops the object in from zero scale. A bullet collision crumbles it once and raises
 * OnPickedUp. Reset rewinds tweens and chunk transforms so the same instance can be enabled again.
 * DestroyOnKill is forced false on every enable, so DoWhirlWind schedules EatTheChippys but never
 * KillMeNow.
 */
using UnityEngine;
using DG.Tweening;

public class SpawnedBelreto : Belreto {
	private SphereCollider col;


	#region UnityMethods
	void OnEnable(){
		if(col==null){
			col = GetComponent<SphereCollider>();
		}
		col.enabled = true;
		animationScale = 3;
		DestroyOnKill = false;
		transform.localScale = Vector3.one*3;
		// From() runs the tween from zero up to the 3x scale set just above, with an elastic
		// overshoot.
		transform.DOScale(Vector3.zero,1).SetEase(Ease.OutElastic).From();


	}

	void OnCollisionEnter(Collision collision) {
		if(collision.gameObject.tag == "Bullet") {
			// Disabling the collider first stops further bullet contacts from re-entering, and
			// Crumble also returns early once crumbled is set.
			col.enabled = false;
            Crumble ();
			if ( OnPickedUp != null)
			{
				OnPickedUp(gameObject);
			}

        }
	}
	#endregion

	#region private methods
	protected override void Crumble(){
		if(crumbled) return;

		ShowChunks();
		
		crumbled = true;
		grabOffset = Vector3.zero;
		DoWhirlWind();
	}
	
	protected override void DoWhirlWind(){
		
		foreach(Transform chunk in chunks){
			// Skip the root and bigBelreto so only the loose chunks spin and scatter.
			if(chunk==transform||chunk==bigBelreto) continue;
			float delay = Random.value;
			
			chunk.DOLocalRotate(new Vector3(0,(Random.value*1000)+360+(animationSpeedFactor*40),0),0.9f*animationSpeedFactor,RotateMode.LocalAxisAdd)
					.SetEase(Ease.InOutSine);
			// With animationScale 3 from OnEnable, range is 0.6, so each chunk jumps to a random
			// point within 0.6 units and then eases back to its origin.
			float range = 0.2f*animationScale;
			
			Sequence mySequence = DOTween.Sequence();
			Vector3 v = Random.insideUnitSphere*range;
			mySequence.Append(chunk.DOLocalMove(v,0.2f+Random.value*0.4f)
				.SetEase(Ease.InOutSine));
			mySequence.Append(chunk.DOLocalMove(Vector3.zero,0.4f*animationSpeedFactor)
				.SetEase(Ease.InSine));
			
			mySequence.Play();
		}		
		DOVirtual.DelayedCall(0.3f*animationSpeedFactor,EatTheChippys);
		if(DestroyOnKill)
			DOVirtual.DelayedCall(3*animationSpeedFactor,KillMeNow);
	}
	#endregion
	public void Reset(){
		crumbled = false;
		if(col==null){
			col = GetComponent<SphereCollider>();
		}
		col.enabled = true;
		// DOKill(false) stops running tweens without completing them, so the loop below has to
		// overwrite any mid-animation values.
		transform.DOKill(false);
		this.DOKill(false);
		foreach(Transform chunk in chunks){
			if(chunk==transform||chunk==bigBelreto) continue;
			chunk.DOKill(false);
			chunk.DOScale(Vector3.one,0);
			chunk.localPosition = Vector3.zero;
			chunk.localRotation = Quaternion.identity;
		}
		HideChunks();
	}

	void OnTriggerEnter(Collider other){
		
	}
}

using UnityEngine;
using DG.Tweening;

/// <summary>
/// Runs a shootable target that turns toward the active camera every frame, with X and Z
/// constrained. Init stores its starting rotation and scale, restores three material colours and
/// hides it at zero scale. Show spins it in and Hide shrinks it unless it was hit. A bullet counts
/// only once per Init and only while shown: it reports OnHit, plays a sound, disables the mesh
/// collider and tints all three materials.
/// </summary>
public class Targethit : MonoBehaviour {
	public Color targetHitColor;
	public delegate void TargetHitDelegate(Targethit target);
	public TargetHitDelegate OnHit;
	
	public const int POINTS = 250;
	
	private Color baseColor;
	private Color electricBaseColor;
	private Color emissionBaseColor;
	
	private Vector3 tpos;
	private bool gotHit;
	
	private Vector3 baseScale = Vector3.zero;
	private Quaternion baseRot = Quaternion.identity;

	private float showDuration = 0.7f;
	private float hideDuration = 0.2f;
	private bool _hidden;
		
	void Update(){
		 transform.DOLookAt(MainController.instance.GetActiveCameraTransform().position,0,AxisConstraint.X | AxisConstraint.Z);
	
	}
	
	void Awake(){
		// Material slot 0 is read through _Color and slots 1 and 2 through _TintColor. Init and
		// the hit tint use the same slots and properties.
		baseColor = GetComponent<Renderer>().materials[0].GetColor("_Color");
		Debug.Log("numMaterials: "+GetComponent<Renderer>().materials.Length);
		electricBaseColor = GetComponent<Renderer>().materials[1].GetColor("_TintColor");
		emissionBaseColor = GetComponent<Renderer>().materials[2].GetColor("_TintColor");
	}
	
	void OnCollisionEnter(Collision col){
		if(_hidden) return;
		if(col.collider.gameObject.tag=="Bullet"){
			if(gotHit) return;
			gotHit = true;
			if(OnHit!=null)
				OnHit(this);
			
			GetComponent<AudioSource>().Play();

			GetComponent<MeshCollider>().enabled=false;
			transform.DOScale(Vector3.one*.8f,1).SetEase(Ease.OutElastic);
			
			GetComponent<Renderer>().materials[0].DOColor(targetHitColor,"_Color",0.5f);
			GetComponent<Renderer>().materials[1].DOColor(targetHitColor,"_TintColor",0.5f);
			GetComponent<Renderer>().materials[2].DOColor(targetHitColor,"_TintColor",0.5f);
			
		}
	}


	public void Init(){
		GetComponent<Renderer>().materials[0].SetColor("_Color",baseColor);
		GetComponent<Renderer>().materials[1].SetColor("_TintColor",electricBaseColor);
		GetComponent<Renderer>().materials[2].SetColor("_TintColor",emissionBaseColor);
		gotHit = false;
		_hidden = true;

		// Identity and zero act as markers for values not yet captured, so only the first Init
		// records the starting pose.
		if(baseRot==Quaternion.identity)
			baseRot = transform.localRotation;
		
		if(baseScale==Vector3.zero)
			baseScale = transform.localScale;

		transform.localScale = Vector3.zero;
		transform.localRotation = baseRot;
		
		GetComponent<MeshCollider>().enabled = true;
	}
	
	float CalcRand(){
		return Random.Range(-180,180);	
	}
	
	public void Show(){
		_hidden = false;

		var baseRotEulerAngles = baseRot.eulerAngles;
		// Adding 360 to z with FastBeyond360 makes the show tween spin a full turn before settling
		// on the stored rotation.
		baseRotEulerAngles.z += 360f;

		transform.DOLocalRotate(baseRotEulerAngles, showDuration * 0.75f, RotateMode.FastBeyond360)
			.SetEase(Ease.OutExpo);
		transform.DOScale(baseScale,showDuration)
			.SetEase(Ease.OutBack);
	}
	
	public void Hide(){
		_hidden = true;
		if(gotHit)	
			return;

		transform.DOScale(Vector3.zero, hideDuration)
			.SetEase(Ease.InBack);
	}
}

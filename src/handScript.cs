/*
 * Drives a hand's animator from left clicks and its distance to headPos. Each frame it sets
 * Extended; a click fires PullTrigger while holding a gun, otherwise Fisted when extended or
 * PointOut. The holdingGun setter also moves the model to a grip offset and rotation, or back to
 * zero.
 */
using UnityEngine;

public class handScript : MonoBehaviour {

	Animator animator;
	public Transform headPos;
	bool extended;

	public float extendDist = 0.8f;
	bool _holdingGun;

	//костыли
	public Transform model;
	public Vector3 gripOffset = Vector3.zero;
	public Vector3 gripRotOffset = Vector3.zero;
	public Transform gunPos;

	public bool holdingGun{set{
		_holdingGun = value;
		if(_holdingGun){//берём ствол
			GetComponentInChildren<Animator>().SetBool("HoldingGun",true);
			//вносим поправки в местоположение и поворот для смещения токи содержания оружия
			model.localPosition = gripOffset;
			model.localRotation = Quaternion.Euler(gripRotOffset);
			}else{//кладём ствол
			GetComponentInChildren<Animator>().SetBool("HoldingGun",false);
			model.localPosition = Vector3.zero;
			model.localRotation = Quaternion.identity;
		}
	}get{return _holdingGun;}}
	void Awake () {
		animator = GetComponentInChildren<Animator>();
	}
	void Update () {
		bool clicked = false;

		if (Input.GetKeyDown (KeyCode.Mouse0)) {
			clicked = true;
		}

		// Extended is true only beyond extendDist, e.g. 0.9 away with the default 0.8.
		extended = Vector3.Distance(transform.position,headPos.position) > extendDist;
		animator.SetBool ("Extended", extended);

		if(clicked){
			if(holdingGun){
				animator.SetTrigger("PullTrigger");
			}else{
				if(extended){
					animator.SetTrigger("Fisted");
				}else{
					animator.SetTrigger("PointOut");
				}
			}
		}
	}
}

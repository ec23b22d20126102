/*
 * Scrolls one material's texture offset by speed units per second, starting from the offset it had
 * at Start.
 */
using UnityEngine;

public class TextureAnimator : MonoBehaviour {
	public Vector2 speed = Vector2.zero;
	Vector2 offset ;
	Material _material;
	public int materialIndex;
	
	void Start(){
		_material = GetComponent<Renderer>().materials[materialIndex];
		offset = _material.mainTextureOffset;
	}
	void Update () {
		offset += speed*Time.deltaTime;
		
		_material.mainTextureOffset = offset;
	}
}

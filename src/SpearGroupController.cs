/*
 * Forwards the scene controller's Play, Init and Stop calls to one assigned spear group.
 */
using UnityEngine;

public class SpearGroupController : MonoBehaviour,ISceneController {
	public SpearController spearGroup;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Play(){
		spearGroup.Play();
	}
	
	public void Init(){
		spearGroup.Init();
	}
	
	public void Stop(){
		spearGroup.Stop();
	}
}

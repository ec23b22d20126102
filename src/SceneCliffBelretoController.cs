/*
 * Scene controller whose Init resets its spawner; Play and Stop do nothing.
 */
using UnityEngine;

public class SceneCliffBelretoController : MonoBehaviour,ISceneController {
	public BelretoSpawner belreto;	
	public void Init(){belreto.Reset();}
	public void Play(){}
	public void Stop(){}

	// Use this for initialization
	void Start () {
	
	}
	
}

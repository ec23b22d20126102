/*
 * Registers OnTargetLoaded as the loader's completion callback, replacing any handler already
 * assigned; the callback only logs.
 */
using UnityEngine;

public class GameLogic : MonoBehaviour {

	public ReticleTargetLoader targetLoader;

	// Use this for initialization
	void Start () {
		targetLoader.OnLoadComplete = OnTargetLoaded;
	}
	
	void OnTargetLoaded()
	{
		Debug.Log("do something here...");
	}


}

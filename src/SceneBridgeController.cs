/*
 * Toggles collision on three assigned pendulums through the scene-controller calls: collision is
 * off at Start, Init and Stop, and is turned on by Play.
 */
using UnityEngine;

public class SceneBridgeController : MonoBehaviour, ISceneController {

	public Pendulum pendulum1;
	public Pendulum pendulum2;
	public Pendulum pendulum3;

	void Start()
	{
		pendulum1.SetCollidable(false);
		pendulum2.SetCollidable(false);
		pendulum3.SetCollidable(false);
	}

	public void Init(){
		pendulum1.SetCollidable(false);
		pendulum2.SetCollidable(false);
		pendulum3.SetCollidable(false);
	}

	/// <summary>
	/// Collision stays on until Stop or Init turns it off again.
	/// </summary>
	public void Play(){
		pendulum1.SetCollidable(true);
		pendulum2.SetCollidable(true);
		pendulum3.SetCollidable(true);
	}

	public void Stop(){
		pendulum1.SetCollidable(false);
		pendulum2.SetCollidable(false);
		pendulum3.SetCollidable(false);
	}
}

/*
 * Requires a ViewManager on its object and stores a nextScene name.
 */
using UnityEngine;
[RequireComponent(typeof(ViewManager))]
public class MobileBlackBoxController : MonoBehaviour {

    bool _tapped;
    public string nextScene;

	void Start () {
	
	}
}

using UnityEngine;

/// <summary>
/// The cheese strings of a monster; hidden until its death shows them.
/// </summary>
public class VertexMorph : MonoBehaviour {

	void Awake() {
		ShowCheese(false);
	}

	public void ShowCheese(bool show) {
		GetComponent<Renderer>().enabled = show;
	}
}

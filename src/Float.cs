using UnityEngine;

public class Float : MonoBehaviour {
    Vector3 basepos;
    Vector3 offset;

    public float frequency = 1f;
    public float amplitude = 0.1f;
	// Use this for initialization
	void Start () {
        basepos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
        // Bobs vertically around the start position; world Y swings by plus or minus amplitude.
        offset.y = Mathf.Sin(Time.time * frequency) * amplitude;
        transform.position = basepos + offset;
	}
}

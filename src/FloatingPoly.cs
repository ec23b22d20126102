/*
 * Animates a sprite decoration. Start picks a random sprite and randomizes the bob phase, spin
 * direction and speed, alpha pulse and starting angle. Update then bobs it along local Y, spins it
 * about Z and pulses its alpha.
 */
using UnityEngine;

public class FloatingPoly : MonoBehaviour {


	Vector3 basepos;
	Vector3 offset;
	float baseOffset;

    public float rotSpeed;

    Material material;
    Color _color;
    float _alpha;
    float aBaseOffset;

    public float frequency = 1f;
	public float amplitude = 0.1f;
    float afrequency = 1f;
    float afactor = 0.8f;

    public Sprite[] sprites;

	// Use this for initialization
	void Start () {
        if (sprites.Length > 0)
        {
            // Picks a random index in range.
            GetComponent<SpriteRenderer>().sprite = sprites[Random.Range(0, sprites.Length)];
        }
		
		basepos = transform.localPosition;
		baseOffset = Random.value * 10;
        // The inspector value becomes a bound: rotSpeed 30 turns into a random speed between -30
        // and 30 degrees per second.
        rotSpeed = -rotSpeed + Random.value * 2 * rotSpeed;
        material = GetComponent<Renderer>().material;


        aBaseOffset = Random.value;
        afrequency = Random.value*0.5f + 0.5f;

        transform.Rotate(Vector3.forward, Random.value*360);
	}
	
	// Update is called once per frame
	void Update () {
		offset.y = Mathf.Sin((Time.time + baseOffset) * frequency) * amplitude;
		transform.localPosition = basepos + offset;
        transform.Rotate(Vector3.forward, rotSpeed * Time.deltaTime);

        _color = material.color;
        // Alpha stays between 0.2 and 1.0: the sine is mapped to 0..1, scaled by afactor 0.8 and
        // raised by 0.2.
        _color.a = 0.2f + (0.5f + Mathf.Sin((Time.time )*afrequency + aBaseOffset)*0.5f)*afactor;
        material.color = _color;
    }
}

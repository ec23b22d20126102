/*
 * Types the TextMesh text one character at a time. The first Initialize captures the text set on
 * the mesh as the target, and each enable clears the mesh and starts typing after delay. TypeNext
 * appends one character and RequestType schedules the next step until the whole target is shown.
 * SetText only replaces the target characters, which later steps then use.
 */
using UnityEngine;
using System;
using DG.Tweening;

[RequireComponent(typeof(TextMesh))]
public class TypeEffect : MonoBehaviour {
	TextMesh textMesh;
	public float typeInterval = 0.01f;
	public float randomTypeInterval = 0.05f;
	
	private char[] endText;
	private string typedText;
	public bool playOnce = true;
	public float delay;
	
	public AudioSource audioSource;

	public void OnEnable(){
		Initialize();
		typedText = string.Empty;
		textMesh.text = string.Empty;
		Invoke("DoType",delay);
	}
	
	private void Initialize(){
		if(textMesh!=null) return;
		textMesh = GetComponent<TextMesh>();
		endText = textMesh.text.ToCharArray();
	}
	
	public void DoType(){
		if(audioSource!=null&&playOnce&&audioSource.gameObject.activeInHierarchy){
			audioSource.Play();
		}
		Initialize();
		typedText = string.Empty;
		textMesh.text = string.Empty;
		RequestType();
	}
	
	void TypeNext(){
		if(endText.Length<=typedText.Length)
			return;

		if(audioSource!=null&&!playOnce&& !audioSource.isPlaying &&	audioSource.gameObject.activeInHierarchy){
			audioSource.Play();
		}

		typedText = typedText+endText[typedText.Length];
		textMesh.text = typedText;
		RequestType();
	}
	
	private void RequestType(){
		if(typedText.Length < endText.Length)
			Invoke("TypeNext",typeInterval+(UnityEngine.Random.value*randomTypeInterval));
	}
	// Use this for initialization
	void Start () {
		
	}

	public void SetText(string s){
		endText = s.ToCharArray();
	}
}

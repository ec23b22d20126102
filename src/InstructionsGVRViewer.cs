/*
 * Hides the instruction text at Start. Show reveals it, SetText changes what its TextMesh
 * displays, and LOAD_TEXT is a shared string callers can pass in.
 */
using UnityEngine;

public class InstructionsGVRViewer : MonoBehaviour {
    public GameObject instructionText;
    public static string LOAD_TEXT = "LOADING GAME_";

    public void Show()
    {
        instructionText.SetActive(true);
    }

    public void SetText(string text)
    {
        instructionText.GetComponent<TextMesh>().text = text;
    }

    public void Reset()
    {

    }

    // Use this for initialization
    void Start()
    {
        instructionText.SetActive(false);
    }

}

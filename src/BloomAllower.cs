using UnityEngine;

/// <summary>
/// Measures frame rate over five windows of m_refreshTime seconds, then fixes bloom once and
/// disables itself.
/// </summary>
public class BloomAllower : MonoBehaviour {

    int m_frameCounter = 0;
    float m_timeCounter = 0.0f;
    float m_lastFramerate = 0.0f;
    public float m_refreshTime = 0.5f;
    float averageFrameRate = 0;
    int counter = 0;

    public FacePunch facePunchScript;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        // After five samples no further measurement is taken.
        if (counter == 5) {
            return;
        }
        if (m_timeCounter < m_refreshTime)
        {
            m_timeCounter += Time.deltaTime;
            m_frameCounter++;
        }
        else
        {
            //This code will break if you set your m_refreshTime to 0, which makes no sense.
            m_lastFramerate = m_frameCounter / m_timeCounter;
            m_frameCounter = 0;
            m_timeCounter = 0.0f;
            counter++;
            averageFrameRate += m_lastFramerate;
            if (counter == 5) {
                // Average of five window rates; for 60, 55, 48, 50 and 52 the mean is 53, which
                // keeps bloom.
                averageFrameRate = averageFrameRate / 5f;

                // Below 50 frames per second on average bloom is switched off.
                if (averageFrameRate < 50f) {
                    DecideOnBloom(false);
                 
                }
                else {
                    DecideOnBloom(true);
                }
            }
            
        }

	}

    void DecideOnBloom(bool allow) {
        // Falls back to searching the scene when no reference was assigned.
        if (facePunchScript == null) {
            facePunchScript = FindObjectOfType<FacePunch>();
        }

        facePunchScript.useBloom = allow;


        facePunchScript.bloom.enabled = allow;

        this.enabled = false; //don't need this script anymore
    }
}

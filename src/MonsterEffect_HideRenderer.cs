using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonsterEffect_HideRenderer : MonsterEffect_Absctract {    
    

    Renderer rend;

    void Start()
    {       
        rend = GetComponent<Renderer>();
        
    }

    
    public override void Hit(Vector3 hitPos)
    {
        StartCoroutine(SetRendererEnabled(false, delay));
     
    }

    public override void Reset()
    {
        StopAllCoroutines();
        rend.enabled = true;
    }
    

    /// <summary>
    /// Waits delayTime seconds of scaled time, then shows or hides the renderer; Hit passes false
    /// to hide the visual.
    /// </summary>
    IEnumerator SetRendererEnabled(bool visible, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        rend.enabled = visible;
      
    }

}

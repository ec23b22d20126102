/*
 * ScaleUp grows the object to 12 times its unit size while moving it toward the target over two
 * seconds. ScaleBack snaps the scale back to one without a tween and leaves the position
 * unchanged.
 */
using UnityEngine;
using DG.Tweening;

public class GiantMonster : MonoBehaviour 
{
    public Transform target;

    float monsterScale = 12;
	// Use this for initialization
	void Start () {
		
	}
	
    public void ScaleUp()
    {
        transform.DOScale(monsterScale, 2);
        transform.DOLocalMove(target.position, 2);
    }

    public void ScaleBack()
    {
        transform.localScale = Vector3.one;
    }
}

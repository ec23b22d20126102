/*
 * Hides this object once a monster fist's OnHitPunched message reaches it.
 */
using UnityEngine;
using DG.Tweening;

public class MonsterRockTrigger : MonoBehaviour
{
    public void OnHitPunched(Vector3 pos)
    {
        gameObject.SetActive(false);
    }
    // Use this for initialization
    void Start()
    {

    }
}

/*
 * Collects every MonsterEffect_Absctract on this object and its children at Start and forwards
 * Hit, with a zero position, and Reset to each; MonsterBrain calls both around a death, and the P
 * and O keys do the same.
 */
using UnityEngine;

public class MonsterEffect_Base : MonoBehaviour
{


    private MonsterEffect_Absctract[] monsterEffects;

    void Start()
    {
        monsterEffects=GetComponentsInChildren<MonsterEffect_Absctract>();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            Hit();
        }
        if (Input.GetKeyDown(KeyCode.O))
        {
            Reset();
        }
    }
    public void Hit()
    {
        Debug.Log("Monster hit!");
        foreach (var m in monsterEffects)
        {
            m.Hit(Vector3.zero);
        }
    }

    public void Reset()
    {
        foreach (var m in monsterEffects)
        {
            m.Reset();
        }
    }
}

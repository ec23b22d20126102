/*
 * Shows the cheese on the VertexMorph when hit and hides it on reset, ignoring delay.
 */
using UnityEngine;
using DG.Tweening;

public class MonsterEffect_CheeseString : MonsterEffect_Absctract
{

    public VertexMorph cheese;

    public override void Hit(Vector3 pos)
    {
        cheese.ShowCheese(true);
    }

    public override void Reset()
    {
        cheese.ShowCheese(false);
    }
}

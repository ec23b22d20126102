/*
 * On hit, enables the LineRenderer found on lineStart and, each frame while drawing, moves its two
 * points to the current positions of lineStart and lineEnd so the line follows both; reset stops
 * the updates and hides it, and delay is not used.
 */
using UnityEngine;
using DG.Tweening;

public class MonsterEffect_DrawLine : MonsterEffect_Absctract
{
    private LineRenderer lineRend;

    public Transform lineStart;
    public Transform lineEnd;

    private bool drawingLine;

    private Vector3[] points = new Vector3[2];

    private void Start()
    {
        lineRend = lineStart.GetComponent<LineRenderer>();
    }


    private void Update()
    {
        if (drawingLine)
        {
            points[0] = lineStart.position;
            points[1] = lineEnd.position;
            lineRend.SetPositions(points);
        }
    }

    public override void Hit(Vector3 hitPos)
    {
        drawingLine = true;
        lineRend.enabled=true;
    }
    public override void Reset()
    {
        drawingLine = false;
        lineRend.enabled = false;
    }

}

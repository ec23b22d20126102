/*
 * Drives a gun's firing animation with tweens. Init, run from Start, stores the shells' resting
 * positions, which Fire and Charge move relative to. Fire darkens and drops the shells, kicks the
 * barrel and scrolls the glow texture, then calls Charge after 0.4 × animationTime. Charge raises
 * and recolours the shells and scrolls the glow again. The shared offset field keeps growing, so
 * each scroll continues from where the last one ended.
 */
using UnityEngine;
using DG.Tweening;
public class GunAnimation : MonoBehaviour
{
	public GameObject barrelGlowLeft;
	public GameObject barrelGlowRight;

	public GameObject shellLeft;
	public GameObject shellRight;

	public Color glowColor;
	public Color ShellColor;

	public Transform barrel;

	public float animationTime = 1f;
	float offset = 0.5f;
    public float shellShotOffsetY = -0.04f;

    float shellRightDelay = 0.04f;

	Vector3 shellLeftBasePos;
	Vector3 shellRightBasePos;

	public void Init()
	{
		shellLeftBasePos = shellLeft.transform.localPosition;
		shellRightBasePos = shellRight.transform.localPosition;
	}

	public void Fire()
	{
        // Animation goal:
        // Shell rattles of the the gun slider and comes down back onto the slider

        // Quickly lower shells
        shellLeft.GetComponent<Renderer>().material.DOColor(Color.black, animationTime *0.3f);
        // The right shell follows the left by 0.04 s on every step, which staggers the motion.
        shellRight.GetComponent<Renderer>().material.DOColor(Color.black, animationTime * 0.3f).SetDelay(shellRightDelay);

        shellLeft.transform.DOLocalMoveY(shellShotOffsetY + shellLeftBasePos.y, animationTime * 0.2f);
        shellRight.transform.DOLocalMoveY(shellShotOffsetY + shellRightBasePos.y, animationTime * 0.2f).SetDelay(shellRightDelay);

        //Glow Bullet
        offset += 0.5f;
        // Offset has just grown by 0.5, so the glow slides half a texture in 0.4 s at
        // animationTime 1. Charge adds another 0.5, making one full texture per shot.
        barrelGlowLeft.GetComponent<Renderer>().material.DOOffset(new Vector2(0, offset), 0.4f*animationTime);
        barrelGlowRight.GetComponent<Renderer>().material.DOOffset(new Vector2(0, offset), 0.4f * animationTime);
        // BarrelBack runs when the 0.1 s kick ends and returns the barrel to local Y 0 over 0.5 s.
        barrel.DOLocalMoveY(0.1f, 0.1f).OnComplete(BarrelBack);

        // Animate to cocked glow
        DOVirtual.DelayedCall(0.4f * animationTime, Charge);
	}

    void BarrelBack()
    {
        barrel.DOLocalMoveY(0f, 0.5f);

    }
	public void Charge()
	{
        // Come back up
        shellLeft.transform.DOLocalMoveY(shellLeftBasePos.y, 0.4f * animationTime).SetEase(Ease.OutBack);
        // OutBack overshoots the resting height slightly before settling, undoing the drop made in
        // Fire.
        shellRight.transform.DOLocalMoveY(shellRightBasePos.y, 0.4f * animationTime).SetEase(Ease.OutBack).SetDelay(shellRightDelay);

        shellLeft.GetComponent<Renderer>().material.DOColor(ShellColor, "_Color", 0.4f*animationTime);
        shellRight.GetComponent<Renderer>().material.DOColor(ShellColor, "_Color", 0.4f * animationTime).SetDelay(shellRightDelay);

        //Charge up blinking
        offset +=  0.5f;
        barrelGlowLeft.GetComponent<Renderer>().material.DOOffset(new Vector2(0, offset), 0.9f * animationTime);
        barrelGlowRight.GetComponent<Renderer>().material.DOOffset(new Vector2(0, offset), 0.9f * animationTime);
    }

	// Use this for initialization
	void Start()
	{
		Init();
	}

}

/*
 * Cycles one camera through the CineCamera mounts found among this object's children. Each switch
 * resets the mount, parents the camera to it at zero local offset, rewinds the previous DOTween
 * path, and rewinds and plays the new mount's path. After a switch, index points at the mount to
 * use next.
 */
using UnityEngine;
using DG.Tweening;

public class CameraSwitcher : MonoBehaviour
{
	public Camera cam;
	CineCamera[] cams;
	int index = 0;
	public bool autoSwitch = true;
	DOTweenPath currentPath;

	void Start() 
	{
		cams = GetComponentsInChildren< CineCamera >();
		if( autoSwitch )
		{
			NextCam();
		}
	}
	

	void Update () 
	{
	if( Input.GetKeyDown( KeyCode.V ) )
	{
		NextCam(true);
		}
	if( Input.GetKeyDown( KeyCode.C ) )
	{
		// Steps back two so the following NextCam shows the previous mount: with 3 mounts and
		// index 1 (mount 0 showing), this gives -1 + 3 = 2.
		index -= 2;
		if( index < 0 )
				index += cams.Length;
		// With a single mount, index 0 becomes -2, and adding 1 still leaves it negative.
		if( index < 0 )
				index = cams.Length - 1;
		  NextCam(true);
		}
		
		if( currentPath != null )
		{
		if( Input.GetKeyDown( KeyCode.X ) )
			currentPath.DOTogglePause();
			
		if( Input.GetKeyDown( KeyCode.Z ) )
			currentPath.DORewind();
		}
	}

	public void NextCam( bool fromKey = false )
	{
		// Callers other than key handlers are ignored when autoSwitch is off.
		if( !fromKey && !autoSwitch )
			return;

		if( cams.Length == 0 )
			return;
		
		cams[ index ].Reset();
		cam.transform.parent = cams[ index ].transform;
		cam.transform.localRotation = Quaternion.identity;
		cam.transform.localPosition = Vector3.zero;
		
		DOTweenPath p = cams[ index ].path;
		
		if( currentPath )
		{
			currentPath.DORewind();
		}
		currentPath = p;
		
		if( p != null )
		{
			p.DORewind();
			p.DOPlay();
		}
		
		// Advances and wraps so the next call uses the following mount.
		index ++;
		if( index >= cams.Length )
			index = 0;
	}
}

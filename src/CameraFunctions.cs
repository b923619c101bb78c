/*
 * Moves the ObjectInspectionCamera from its current pivot, yaw, pitch and distance to the target
 * that cameraMove parses. Update interpolates toward the target over moveTime seconds and pushes
 * each step through updateCamera. Other scripts cut a move short by setting animating to false.
 */
using UnityEngine;
using System;

/// <summary>
/// Moves the inspection camera to a stored view over moveTime seconds; animating is true while it
/// moves.
/// </summary>
[Serializable]
public class CameraFunctions : MonoBehaviour
{
	public bool animating;
	public float moveTime = 1;
	
	private ObjectInspectionCamera objectInspectionScript;
	private Vector3 fromPivot;
	private Vector3 toPivot;
	private Vector3 fromView;
	private Vector3 toView;
	private float moveStart;
	
	public virtual void Awake()
	{
		objectInspectionScript = (ObjectInspectionCamera) GameObject.Find( "Main Camera" ).GetComponent( "ObjectInspectionCamera" );
	}
	
	/// <summary>
	/// inValue is "pivot x,pivot y,pivot z,yaw,pitch,distance,0".
	/// </summary>
	public virtual void cameraMove( string inValue )
	{
		string[] values = inValue.Split( ',' );
		// Only the first six values are read; the trailing value and any extra ones are ignored.
		float[] v = new float[6];
		for( int i = 0; i < 6; i++ )
			v[i] = UnityScript.Lang.UnityBuiltins.parseFloat( values[i] );
		// The start is taken from the camera's current state, so a call during a move continues
		// smoothly from where the camera is.
		fromPivot = objectInspectionScript.pivotPosition;
		fromView = new Vector3( objectInspectionScript.x, objectInspectionScript.y, objectInspectionScript.distance );
		toPivot = new Vector3( v[0], v[1], v[2] );
		toView = new Vector3( v[3], v[4], v[5] );
		moveStart = Time.time;
		animating = true;
	}
	
	public virtual void Update()
	{
		if( !animating )
			return;
		// With a moveTime of 1, t is 0.25 a quarter second after the start. The clamp makes the
		// final frame land exactly on the target.
		float t = Mathf.Clamp01( ( Time.time - moveStart ) / moveTime );
		objectInspectionScript.pivotPosition = Vector3.Lerp( fromPivot, toPivot, t );
		// LerpAngle takes the shorter way around for the yaw, so going from 350 to 10 passes
		// through 0.
		objectInspectionScript.x = Mathf.LerpAngle( fromView.x, toView.x, t );
		objectInspectionScript.y = Mathf.Lerp( fromView.y, toView.y, t );
		objectInspectionScript.distance = Mathf.Lerp( fromView.z, toView.z, t );
		objectInspectionScript.updateCamera();
		if( t >= 1 )
			animating = false;
	}
}

using UnityEngine;
using System;

/// <summary>
/// Orbits the main camera around pivotPosition: x turns it around the vertical axis, y tilts it,
/// distance is kept between distanceMin and distanceMax. The rotation totals count how far the
/// current gesture has turned it.
/// </summary>
[Serializable]
public class ObjectInspectionCamera : MonoBehaviour
{
	public Vector3 pivotPosition;
	public float x;
	public float y;
	public float distance = 10;
	public float distanceMin = 2;
	public float distanceMax = 25;
	public float xRotationTotal;
	public float yRotationTotal;
	
	public virtual void Start()
	{
		updateCamera();
	}
	
	public virtual void Update()
	{
		// A new press or touch starts a new gesture.
		if( Input.GetMouseButtonDown( 0 ) || ( Input.touchCount > 0 && Input.GetTouch( 0 ).phase == TouchPhase.Began ) )
		{
			xRotationTotal = 0;
			yRotationTotal = 0;
		}
	}
	
	/// <summary>
	/// The camera follows pivot, angles and distance as its callers left them this frame.
	/// </summary>
	public virtual void LateUpdate()
	{
		updateCamera();
	}
	
	/// <summary>
	/// Turns the camera by the given angles and adds them to the gesture's totals.
	/// </summary>
	public virtual void rotate( float xChange, float yChange )
	{
		x += xChange;
		y = Mathf.Clamp( y + yChange, -89, 89 );
		xRotationTotal += Mathf.Abs( xChange );
		yRotationTotal += Mathf.Abs( yChange );
		updateCamera();
	}
	
	public virtual void updateCamera()
	{
		distance = Mathf.Clamp( distance, distanceMin, distanceMax );
		Quaternion rotation = Quaternion.Euler( y, x, 0 );
		transform.rotation = rotation;
		transform.position = pivotPosition + rotation * new Vector3( 0, 0, -distance );
	}
}

using UnityEngine;
using System;

/// <summary>
/// Drags on the menus scroll them: the list under the pointer moves with it, across or down as the
/// drag first goes. The release that ends a drag is remembered, so it opens nothing. The same
/// gestures reach the notecard: a drag moves it, a double tap edits it, two fingers resize it.
/// </summary>
[Serializable]
public class MenuSwipeController : MonoBehaviour
{
	public float dragThreshold = 10;
	public float doubleTapTime = 0.4f;
	
	private guiMenu guiMenuReference;
	private string scrollDirection = String.Empty;
	private Vector2 startPosition;
	private Vector2 lastPosition;
	private bool dragging;
	private Vector2 swipeStopPosition = new Vector2( -1, -1 );
	private float lastTapTime = -1;
	private Vector2 lastTapPosition;
	private bool pinching;
	
	public virtual void Awake()
	{
		guiMenuReference = (guiMenu) GetComponent( "guiMenu" );
	}
	
	/// <summary>
	/// Where the last drag ended, in GUI coordinates; (-1, -1) after a plain tap.
	/// </summary>
	public virtual Vector2 getSwipeStopPos()
	{
		return swipeStopPosition;
	}
	
	/// <summary>
	/// Ends the drag, as when the list reaches its end.
	/// </summary>
	public virtual void stopSwipe()
	{
		scrollDirection = String.Empty;
	}
	
	public virtual void Update()
	{
		Vector2 position = Input.mousePosition;
		Vector2 guiPosition = new Vector2( position.x, Screen.height - position.y );
		pinchGesture();
		if( Input.GetMouseButtonDown( 0 ) )
		{
			guiMenuReference.beginDrag( guiPosition );
			swipeStopPosition = new Vector2( -1, -1 );
			scrollDirection = guiMenuReference.touchingScroll();
			startPosition = position;
			dragging = false;
		}
		else if( Input.GetMouseButton( 0 ) )
			guiMenuReference.moveDrag( guiPosition );
		if( Input.GetMouseButton( 0 ) && scrollDirection != String.Empty )
		{
			Vector2 moved = position - startPosition;
			if( !dragging && moved.magnitude > dragThreshold )
			{
				dragging = true;
				guiMenuReference.beingDragged = true;
				if( scrollDirection == "default" )
					scrollDirection = Mathf.Abs( moved.x ) > Mathf.Abs( moved.y ) ? "horizontal" : "vertical";
			}
			if( dragging && scrollDirection == "vertical" )
				guiMenuReference.incrementVerticalScroll( position.y - lastPosition.y, startPosition );
			else if( dragging && scrollDirection == "horizontal" )
				guiMenuReference.incrementHorizontalScroll( position.x - lastPosition.x, startPosition, false );
		}
		if( Input.GetMouseButtonUp( 0 ) )
		{
			guiMenuReference.endDrag( guiPosition );
			// A tap is a press released where it began; a second one soon after is a double tap.
			if( ( position - startPosition ).magnitude < dragThreshold )
			{
				if( Time.time - lastTapTime <= doubleTapTime && ( position - lastTapPosition ).magnitude < dragThreshold )
					guiMenuReference.doubleTapAt( guiPosition );
				lastTapTime = Time.time;
				lastTapPosition = position;
			}
			if( dragging )
				swipeStopPosition = guiPosition;
			dragging = false;
			guiMenuReference.beingDragged = false;
		}
		lastPosition = position;
	}
	
	private void pinchGesture()
	{
		if( Input.touchCount != 2 )
			return;
		Vector2 first = Input.GetTouch( 0 ).position, second = Input.GetTouch( 1 ).position;
		first.y = Screen.height - first.y;
		second.y = Screen.height - second.y;
		if( Input.GetTouch( 0 ).phase == TouchPhase.Began || Input.GetTouch( 1 ).phase == TouchPhase.Began )
		{
			pinching = true;
			guiMenuReference.beginPinchAt( first, second );
		}
		else if( pinching && ( Input.GetTouch( 0 ).phase == TouchPhase.Ended || Input.GetTouch( 1 ).phase == TouchPhase.Ended ) )
		{
			pinching = false;
			guiMenuReference.endPinchAt( first, second );
		}
		else if( pinching )
			guiMenuReference.movePinchAt( first, second, Input.GetTouch( 0 ).deltaPosition.magnitude + Input.GetTouch( 1 ).deltaPosition.magnitude );
	}
}

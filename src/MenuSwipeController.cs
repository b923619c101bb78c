using UnityEngine;
using System;

/// <summary>
/// Drags on the menus scroll them: the list under the pointer moves with it, across or down as the
/// drag first goes. The release that ends a drag is remembered, so it opens nothing.
/// </summary>
[Serializable]
public class MenuSwipeController : MonoBehaviour
{
	public float dragThreshold = 10;
	
	private guiMenu guiMenuReference;
	private string scrollDirection = String.Empty;
	private Vector2 startPosition;
	private Vector2 lastPosition;
	private bool dragging;
	private Vector2 swipeStopPosition = new Vector2( -1, -1 );
	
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
		if( Input.GetMouseButtonDown( 0 ) )
		{
			swipeStopPosition = new Vector2( -1, -1 );
			scrollDirection = guiMenuReference.touchingScroll();
			startPosition = position;
			dragging = false;
		}
		else if( Input.GetMouseButton( 0 ) && scrollDirection != String.Empty )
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
			if( dragging )
				swipeStopPosition = new Vector2( position.x, Screen.height - position.y );
			dragging = false;
			guiMenuReference.beingDragged = false;
		}
		lastPosition = position;
	}
}

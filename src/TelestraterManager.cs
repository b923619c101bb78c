/*
 * Each frame Update reads the mouse and, while drawing is allowed, paints a line from the previous
 * frame's point to the current one, so a held drag forms one unbroken stroke; drawingStroke and
 * lastPoint carry that link between frames. Mouse coordinates count from the bottom left, as
 * texture pixels do, so they index the texture directly, while the off-limit zones are GUI
 * rectangles tested with y flipped. setActive(true) creates the texture, so it must come before
 * eraseAll.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Drawing over the view: while active, a drag paints with the marker or clears with the eraser
/// into a texture the size of the screen, shown through the skin's "TS_Overlay" style. Nothing is
/// drawn inside the named off-limit zones or where the menu says not to.
/// </summary>
[Serializable]
public class TelestraterManager : MonoBehaviour
{
	public GUISkin telestraterSkin;
	public Rect texturePosition;
	public Color markerColor = new Color( 1, 0, 0, 1 );
	public int brushSize = 3;
	
	private Texture2D drawing;
	private bool active;
	private bool usingMarker = true;
	private Hashtable offLimitZones = new Hashtable();
	private guiMenu guiMenuReference;
	private Vector2 lastPoint;
	private bool drawingStroke;
	
	public virtual void Awake()
	{
		guiMenuReference = (guiMenu) GameObject.Find( "Body" ).GetComponent( "guiMenu" );
		telestraterSkin = Resources.Load( "skins/TelestraterSkin" ) as GUISkin;
	}
	
	public virtual void setActive( bool on )
	{
		active = on;
		if( active )
		{
			texturePosition = new Rect( 0, 0, Screen.width, Screen.height );
			drawing = new Texture2D( Screen.width, Screen.height );
			eraseAll();
		}
		telestraterSkin.GetStyle( "TS_Overlay" ).normal.background = active ? drawing : null;
	}
	
	public virtual bool telestraterIsActive()
	{
		return active;
	}
	
	public virtual void useMarker()
	{
		usingMarker = true;
	}
	
	public virtual void useEraser()
	{
		usingMarker = false;
	}
	
	public virtual bool isUsingMarker()
	{
		return usingMarker;
	}
	
	public virtual bool isUsingEraser()
	{
		return !usingMarker;
	}
	
	public virtual void eraseAll()
	{
		// A new Color array is all zeros, so every pixel becomes transparent black.
		drawing.SetPixels( new Color[drawing.width * drawing.height] );
		drawing.Apply();
	}
	
	public virtual void addOffLimitZone( string zoneName, Rect zone )
	{
		// Storing under an existing name replaces that zone, just as updateOffLimitZone does.
		offLimitZones[zoneName] = zone;
	}
	
	public virtual void updateOffLimitZone( string zoneName, Rect zone )
	{
		offLimitZones[zoneName] = zone;
	}
	
	public virtual void Update()
	{
		Vector2 point = Input.mousePosition;
		bool drawHere = active && Input.GetMouseButton( 0 ) && !guiMenuReference.shouldStopTelestraterDrawing();
		// GUI rectangles count y from the top: on a 768-pixel-high screen, a mouse y of 700 is
		// tested as 68.
		foreach( Rect zone in offLimitZones.Values )
			if( zone.Contains( new Vector2( point.x, Screen.height - point.y ) ) )
				drawHere = false;
		if( drawHere )
		{
			// The first frame of a stroke paints only the point; later frames bridge from the last
			// point, so fast drags leave no gaps.
			paintLine( drawingStroke ? lastPoint : point, point );
			drawing.Apply();
		}
		// Releasing the button or entering a zone ends the stroke, so the next paint does not join
		// across the gap.
		drawingStroke = drawHere;
		lastPoint = point;
	}
	
	private void paintLine( Vector2 from, Vector2 to )
	{
		// One sample per pixel of distance, at least one: from (10,10) to (13,14) the distance is
		// 5, giving six samples.
		int steps = Mathf.Max( 1, Mathf.RoundToInt( ( to - from ).magnitude ) );
		Color colour = usingMarker ? markerColor : new Color( 0, 0, 0, 0 );
		for( int i = 0; i <= steps; i++ )
		{
			Vector2 p = from + ( to - from ) * ( i / (float) steps );
			// A square brush 2 * brushSize + 1 pixels wide, which is 7 by 7 for size 3.
			for( int dx = -brushSize; dx <= brushSize; dx++ )
				for( int dy = -brushSize; dy <= brushSize; dy++ )
					drawing.SetPixel( (int) p.x + dx, (int) p.y + dy, colour );
		}
	}
}

using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The desktop input on the 3D view: a press picks the part drawn under the pointer, a drag turns
/// the camera, a right drag or a drag from the joystick pans it, the wheel and a drag on the
/// on-screen disc zoom, shift adds to
/// the selection and P selects a part's parent group.
/// </summary>
[Serializable]
public class KeyboardMouseFunctions : MonoBehaviour
{
	// The picking colour under the pointer, as 0-255 components: a key into Main_VB's colour table.
	public Vector3 currentKey;
	public float rotateSpeed = 0.5f;
	public float zoomSpeed = 10;
	
	private Main_VB mainScriptReference;
	private XMLFunctions xmlFunctionsReference;
	private GUIFunctions guiFunctionsReference;
	private SelectionFunctions selectionFunctionsReference;
	private TimelineManagerFunctions timelineManagerFunctionsReference;
	private CameraFunctions cameraFunctionsReference;
	private guiMenu guiMenuReference;
	private ObjectInspectionCamera objectInspectionScript;
	private Vector3 lastMousePosition;
	private bool turning;
	
	public virtual void Awake()
	{
		mainScriptReference = (Main_VB) GetComponent( "Main_VB" );
		xmlFunctionsReference = (XMLFunctions) GetComponent( "XMLFunctions" );
		guiFunctionsReference = (GUIFunctions) GetComponent( "GUIFunctions" );
		selectionFunctionsReference = (SelectionFunctions) GetComponent( "SelectionFunctions" );
		timelineManagerFunctionsReference = (TimelineManagerFunctions) GetComponent( "TimelineManagerFunctions" );
		cameraFunctionsReference = (CameraFunctions) GetComponent( "CameraFunctions" );
		guiMenuReference = (guiMenu) GetComponent( "guiMenu" );
		objectInspectionScript = (ObjectInspectionCamera) GameObject.Find( "Main Camera" ).GetComponent( "ObjectInspectionCamera" );
	}
	
	public virtual void Update()
	{
		if( Input.GetKeyDown( KeyCode.LeftShift ) || Input.GetKeyDown( KeyCode.RightShift ) )
			mainScriptReference.shiftDown = true;
		if( Input.GetKeyUp( KeyCode.LeftShift ) || Input.GetKeyUp( KeyCode.RightShift ) )
			mainScriptReference.shiftDown = false;
		mainScriptReference.pDown = Input.GetKey( KeyCode.P );
		
		Vector3 mouse = Input.mousePosition;
		if( Input.GetMouseButtonDown( 0 ) )
		{
			mainScriptReference.mouseClickOverGUI = false;
			guiFunctionsReference.joystickCheck();
			guiFunctionsReference.wheelCheck();
			turning = mainScriptReference.mouseDownOnBody = !guiMenuReference.Touch( false );
			currentKey = pickingColour( mouse );
			selectionFunctionsReference.selectEvent();
		}
		else if( Input.GetMouseButton( 0 ) && mouse != lastMousePosition )
		{
			if( guiFunctionsReference.joystickClicked )
				guiFunctionsReference.dragBody( mouse.x - lastMousePosition.x, mouse.y - lastMousePosition.y );
			else if( guiFunctionsReference.wheelClicked )
				zoom( ( mouse.y - lastMousePosition.y ) / 100 );
			else if( turning )
			{
				takeCamera();
				objectInspectionScript.rotate( ( mouse.x - lastMousePosition.x ) * rotateSpeed, ( lastMousePosition.y - mouse.y ) * rotateSpeed );
			}
		}
		if( Input.GetMouseButton( 1 ) && mouse != lastMousePosition && !guiMenuReference.getOnHomeScreen() )
		{
			takeCamera();
			guiFunctionsReference.dragBody( mouse.x - lastMousePosition.x, mouse.y - lastMousePosition.y );
		}
		if( Input.GetMouseButtonUp( 0 ) )
		{
			guiFunctionsReference.joystickClicked = false;
			guiFunctionsReference.wheelClicked = false;
			mainScriptReference.mouseClickOverGUI = false;
			mainScriptReference.mouseDownOnBody = false;
		}
		
		float wheel = Input.GetAxis( "Mouse ScrollWheel" );
		if( wheel != 0 && !guiMenuReference.getOnHomeScreen() )
			zoom( wheel );
		lastMousePosition = mouse;
	}
	
	/// <summary>
	/// The user takes the camera: a move under way stops and the timeline leaves its rails.
	/// </summary>
	private void takeCamera()
	{
		cameraFunctionsReference.animating = false;
		timelineManagerFunctionsReference.onRails = false;
	}
	
	private void zoom( float amount )
	{
		takeCamera();
		objectInspectionScript.distance = Mathf.Clamp( objectInspectionScript.distance - amount * zoomSpeed, objectInspectionScript.distanceMin, objectInspectionScript.distanceMax );
		objectInspectionScript.updateCamera();
	}
	
	/// <summary>
	/// Draws the model in its picking colours (the _SecretColor that initColors gives each part
	/// under revealSecretShader), reads the colour under the pointer from that drawing and gives
	/// each material its own shader back.
	/// </summary>
	private Vector3 pickingColour( Vector3 mouse )
	{
		List<Material> materials = new List<Material>();
		List<Shader> shaders = new List<Shader>();
		foreach( Renderer r in xmlFunctionsReference.modelRenderers() )
			foreach( Material mat in r.materials )
			{
				materials.Add( mat );
				shaders.Add( mat.shader );
				mat.shader = mainScriptReference.revealSecretShader;
			}
		mainScriptReference.mainCamera.camera.Render();
		Texture2D pixel = new Texture2D( 1, 1, TextureFormat.RGB24, false );
		pixel.ReadPixels( new Rect( mouse.x, mouse.y, 1, 1 ), 0, 0 );
		for( int i = 0; i < materials.Count; i++ )
			materials[i].shader = shaders[i];
		Color c = pixel.GetPixel( 0, 0 );
		return new Vector3( Mathf.Round( c.r * 255 ), Mathf.Round( c.g * 255 ), Mathf.Round( c.b * 255 ) );
	}
}

/*
 * Turns two-finger touches into two gestures on the 3D view: a simultaneous two-finger release
 * cycles the visibility of the selected objects, and a pinch changes the inspection camera's
 * distance. Awake caches the sibling components and the camera script on the object named Main
 * Camera. Update runs each frame but yields while the camera is animating or when
 * guiMenu.Touch(false) returns true. totalTouches records the most fingers seen since the screen
 * was last empty, so a gesture that ever used three fingers is ignored until all fingers lift.
 */
using UnityEngine;
using System;

[Serializable]
public class mobileControlFunctions : MonoBehaviour
{
	public mobileControlFunctions()
	{
		labelText = String.Empty;
	}
	
	public virtual void Awake()
	{
		// Find returns null when no object has that name, and the obj.GetComponent call below
		// would then throw NullReferenceException.
		GameObject obj = GameObject.Find( "Main Camera" );
		mainScriptReference = (Main_VB) GetComponent( "Main_VB" );
		objectInspectionScript = (ObjectInspectionCamera) obj.GetComponent( "ObjectInspectionCamera" );
		guiMenuReference = (guiMenu) GetComponent( "guiMenu" );
		selectionFunctionsReference = (SelectionFunctions) GetComponent( "SelectionFunctions" );
		guiFunctionsReference = (GUIFunctions) GetComponent( "GUIFunctions" );
		visibilityFunctionsReference = (VisibilityFunctions) GetComponent( "VisibilityFunctions" );
		utilityFunctionsReference = (UtilityFunctions) GetComponent( "UtilityFunctions" );
		cameraFunctionsReference = (CameraFunctions) GetComponent( "CameraFunctions" );
	}
	
	public virtual void Update()
	{
		if( cameraFunctionsReference.animating || guiMenuReference.Touch( false ) )
			return;
		if(Input.touchCount == 0)
		{
			totalTouches = 0;
		}
		if(totalTouches < Input.touchCount)
			totalTouches = Input.touchCount;
			
		
		if(Input.touchCount == 0 || Input.touchCount > 2)
			isZooming = false;
		if(Input.touchCount == 2 && totalTouches < 3)
		{
			t1 = Input.touches[0];
			t2 = Input.touches[1];
			
			// Both fingers ending in the same frame outside a pinch counts as a two-finger tap.
			if(t1.phase == TouchPhase.Ended && t2.phase == TouchPhase.Ended &&!isZooming)
			{
				currentState = String.Empty;
				// The state comes from the selected object's own renderer, or from the renderer
				// findRendererInGroup returns for a group. No selection or no renderer counts as
				// hidden, and transSecretShader on the first material means transparent.
				if(selectionFunctionsReference.lastSelectedObject != null)
				{
					if(selectionFunctionsReference.lastSelectedObject.transform.renderer != null)
					{
						if(!selectionFunctionsReference.lastSelectedObject.transform.renderer.enabled)
							currentState = "hidden";
						else if(selectionFunctionsReference.lastSelectedObject.transform.renderer.materials[0].shader == mainScriptReference.transSecretShader)
							currentState = "transparent";
						else
							currentState = "solid";
						
					}
					else
					{
						GameObject realObject;
						realObject = null;
						realObject = utilityFunctionsReference.findRendererInGroup(selectionFunctionsReference.lastSelectedObject);
						if(realObject != null)
						{
							if(!realObject.transform.renderer.enabled)
								currentState = "hidden";
							else if(realObject.transform.renderer.materials[0].shader == mainScriptReference.transSecretShader)
								currentState = "transparent";
							else
								currentState = "solid";
							
						}
						else
							currentState = "hidden";
					}
				}
				else
					currentState = "hidden";
				// Each state advances one step: hidden to solid, solid to transparent, transparent
				// to hidden.
				var stateToToggle = currentState;
				if( stateToToggle == "hidden" )
				{
					guiFunctionsReference.solidSelectedObjects();
				}
				else if( stateToToggle == "transparent" )
				{
					guiFunctionsReference.hideSelectedObjects();
				}
				else if( stateToToggle == "solid" )
				{
					guiFunctionsReference.transparentSelectedObjects();
				}
				else
				{
				}
			}
			
			
			// Pinching is allowed only while both orbit rotation totals stay at or below 0.1 and
			// no third finger has been used.
			if(objectInspectionScript.xRotationTotal <= 0.1f && objectInspectionScript.yRotationTotal <= 0.1f && totalTouches < 3)
			{
				
				// Below, a finger counts as moving only when its per-frame delta is longer than
				// sqrt(2) pixels (squared length above 2).
				if(isZooming && Input.touchCount < 2)
					isZooming = false;
				
				else if(t1.phase == TouchPhase.Moved && t1.deltaPosition.sqrMagnitude > 2 ||
	        		t2.phase == TouchPhase.Moved && t2.deltaPosition.sqrMagnitude > 2)
				
				{
					isDragging = false;
					touch1 = t1.position;
					touch2 = t2.position;
					
					if(!isZooming)
					{
						// The first moving frame seeds prevZoomDist with the current finger gap,
						// so the first step changes nothing.
						prevZoomDist = Mathf.Sqrt(Mathf.Pow(touch1.x - touch2.x, 2) + Mathf.Pow(touch1.y - touch2.y, 2));
						isZooming = true;
					}
					
					zoomDist = Mathf.Sqrt(Mathf.Pow(touch1.x - touch2.x, 2) + Mathf.Pow(touch1.y - touch2.y, 2));
				
		           	// Steps scale with how far out the camera is, floored at 0.25 so that a pinch
		           	// near the minimum distance still moves the camera.
		           	zoomFactor = objectInspectionScript.distance / objectInspectionScript.distanceMax;
		            
		            if(zoomFactor < 0.25f)
		            	zoomFactor = 0.25f;
				        
			        
		        	float currentDist;
		        	// Spreading the fingers shrinks the distance. E.g. distance 10 and distanceMax
		        	// 20 give a factor of 0.5; a gap growing from 200 to 216 pixels gives 10 +
		        	// (-16)/8 * 0.5 = 9.
		        	currentDist = objectInspectionScript.distance + (prevZoomDist - zoomDist)/8 * zoomFactor;
		        
		        	if(currentDist < objectInspectionScript.distanceMin)
		        		currentDist = objectInspectionScript.distanceMin;
		        	else if(currentDist > objectInspectionScript.distanceMax)
		        		currentDist = objectInspectionScript.distanceMax;
		        	
		        	objectInspectionScript.distance = currentDist;
		        	// Storing the new gap makes each frame apply only its own change.
		        	prevZoomDist = zoomDist;
				}
			}
			
			else
				isZooming = false;
		}
		else
			isZooming = false;
	}
	
	
	private Boolean isZooming;
	private Main_VB mainScriptReference;
	private ObjectInspectionCamera objectInspectionScript;
	private guiMenu guiMenuReference;
	private SelectionFunctions selectionFunctionsReference;
	private GUIFunctions guiFunctionsReference;
	private VisibilityFunctions visibilityFunctionsReference;
	private UtilityFunctions utilityFunctionsReference;
	private CameraFunctions cameraFunctionsReference;
	private float prevZoomDist;
	private float zoomDist;
	private float zoomFactor;
	private String labelText;
	public int totalTouches;

	GameObject hitObject;
	RaycastHit hit;
	RaycastHit joyHit;
	
	Vector3 touch1;
	Vector3 touch2;
	
	Touch t1;
	Touch t2;
	Touch t3;
	Touch t4;
	
	private String currentState;
	private Boolean isDragging;
}

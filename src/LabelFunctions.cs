/*
 * Each OnGUI pass projects every selected part that has an enabled renderer onto the screen. It
 * then draws the part's name there in the "PartLabel" style.
 */
using UnityEngine;
using System;

/// <summary>
/// While drawLabels is on, the selected parts are labelled with their names where they stand on
/// the screen.
/// </summary>
[Serializable]
public class LabelFunctions : MonoBehaviour
{
	public bool drawLabels = true;
	
	private SelectionFunctions selectionFunctionsReference;
	private Main_VB mainScriptReference;
	
	public virtual void Awake()
	{
		selectionFunctionsReference = (SelectionFunctions) GetComponent( "SelectionFunctions" );
		mainScriptReference = (Main_VB) GetComponent( "Main_VB" );
	}
	
	public virtual void OnGUI()
	{
		// A culling mask of 0 means the camera draws nothing, so no labels are drawn either.
		if( !drawLabels || mainScriptReference.mainCamera.camera.cullingMask == 0 )
			return;
		foreach( object selected in selectionFunctionsReference.selectedObjects )
		{
			GameObject part = selected as GameObject;
			if( part == null || part.renderer == null || !part.renderer.enabled )
				continue;
			Vector3 point = mainScriptReference.mainCamera.camera.WorldToScreenPoint( part.transform.position );
			// The label is the name before any '#', so "Heart#~000650" is shown as "Heart".
			string label = part.name.IndexOf( "#" ) == -1 ? part.name : part.name.Substring( 0, part.name.IndexOf( "#" ) );
			// Only points in front of the camera, with z > 0, are labelled. The y is flipped from
			// screen to GUI coordinates.
			if( point.z > 0 )
				GUI.Label( new Rect( point.x, Screen.height - point.y, 200, 20 ), label, "PartLabel" );
		}
	}
}

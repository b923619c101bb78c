/*
 * Caches references in Awake: the debugText object, three sibling components, and the
 * ObjectInspectionCamera on the object named Main Camera; FixedUpdate has an empty body.
 */
using UnityEngine;
using System;

[Serializable]
public class orientationFunctions : MonoBehaviour
{
	public orientationFunctions()
	{
	}
	
	public virtual void Awake()
	{
		debugText = GameObject.Find( "debugText" );
		guiMenuReference = (guiMenu) GetComponent( "guiMenu" );
		movieImageAssetFunctionsReference = (MovieImageAssetFunctions) GetComponent( "MovieImageAssetFunctions" );
		cameraFunctionsReference = (CameraFunctions) GetComponent( "CameraFunctions" );
		
		// Find returns null when nothing has that name, and the GetComponent call after it would
		// then throw NullReferenceException.
		GameObject obj = GameObject.Find( "Main Camera" );
		objectInspectionScript = (ObjectInspectionCamera) obj.GetComponent( "ObjectInspectionCamera" );
	}
	
	public virtual void FixedUpdate()
	{
	}
	
	
	private GameObject debugText;
	private guiMenu guiMenuReference;
	private MovieImageAssetFunctions movieImageAssetFunctionsReference;
	private ObjectInspectionCamera objectInspectionScript;
	private CameraFunctions cameraFunctionsReference;
	
	private ScreenOrientation lastOrientation;
}

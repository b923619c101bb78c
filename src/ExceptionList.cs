using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Structures that are shown, faded or hidden together: selecting one member brings the others
/// along.
/// </summary>
[Serializable]
public class ExceptionList
{
	public ExceptionList()
	{
		exceptions = new List<GameObject>();
	}
	
	/// <summary>
	/// Adds the object with this exact scene name. A name not found in the loaded scene is
	/// skipped, so one list serves every scene.
	/// </summary>
	public virtual void addExceptionObject( String objName )
	{
		GameObject exceptionObject = GameObject.Find( objName );
		if( exceptionObject != null )
			exceptions.Add( exceptionObject );
	}
	
	public List<GameObject> exceptions;
}

/*
 * findObject turns the text ID into an int and looks in XMLFunctions' extra table before the
 * model's. renderersUnder gathers that object's renderer and those of all its descendants, so each
 * public call acts on a whole group. Every change also writes the part's state into
 * TimelineManagerFunctions.visibilityHash under its transform instance ID. showObject restores
 * shaders from the tables that XMLFunctions filled at registration and takes alpha from
 * _OrigColor, while fading uses Main_VB's shader and level.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;

/// <summary>
/// Shows, fades and hides parts. IDs are transform instance IDs as text; a group acts on every
/// rendered part under it. visibilityHash records 0 solid, 1 see-through, 2 hidden.
/// </summary>
[Serializable]
public class VisibilityFunctions : MonoBehaviour
{
	// Parts listed here are shown again after a keyframe's hidden parts are reapplied.
	public Hashtable addedObjects = new Hashtable();
	
	private Main_VB mainScriptReference;
	private XMLFunctions xmlFunctionsReference;
	private TimelineManagerFunctions timelineManagerFunctionsReference;
	
	public virtual void Awake()
	{
		mainScriptReference = (Main_VB) GetComponent( "Main_VB" );
		xmlFunctionsReference = (XMLFunctions) GetComponent( "XMLFunctions" );
		timelineManagerFunctionsReference = (TimelineManagerFunctions) GetComponent( "TimelineManagerFunctions" );
	}
	
	public virtual void showObjectByID( string inValue )
	{
		showObject( findObject( inValue ) );
	}
	
	public virtual void hideObjectByID( string inValue )
	{
		foreach( Renderer r in renderersUnder( findObject( inValue ) ) )
		{
			r.enabled = false;
			// Hidden parts keep the solidObject tag; only their visibilityHash entry of 2 marks
			// them hidden.
			r.transform.tag = "solidObject";
			timelineManagerFunctionsReference.visibilityHash[r.transform.GetInstanceID()] = 2;
		}
	}
	
	public virtual void transparentObjectByID( string inValue )
	{
		foreach( Renderer r in renderersUnder( findObject( inValue ) ) )
			makeTransparent( r );
	}
	
	public virtual void transparentAllVisible()
	{
		// Disabled renderers are skipped, so hidden parts stay hidden instead of coming back
		// faded.
		foreach( Renderer r in xmlFunctionsReference.modelRenderers() )
			if( r.enabled )
				makeTransparent( r );
	}
	
	/// <summary>
	/// Makes the object and its parts visible and solid, with their own shader and alpha.
	/// </summary>
	public virtual void showObject( GameObject obj )
	{
		foreach( Renderer r in renderersUnder( obj ) )
		{
			r.enabled = true;
			foreach( Material mat in r.materials )
			{
				// The extra table is checked first, so an extra scene's material gets its own
				// shader even when the model has a material of the same name.
				object shader = xmlFunctionsReference.extraShaderHash.ContainsKey( mat.name ) ? xmlFunctionsReference.extraShaderHash[mat.name] : xmlFunctionsReference.shaderHash[mat.name];
				mat.shader = (Shader) shader;
				Color c = mat.color;
				// Only alpha comes back from _OrigColor; the current RGB is kept.
				c.a = mat.GetColor( "_OrigColor" ).a;
				mat.color = c;
			}
			r.transform.tag = "solidObject";
			timelineManagerFunctionsReference.visibilityHash[r.transform.GetInstanceID()] = 0;
		}
	}
	
	private void makeTransparent( Renderer r )
	{
		foreach( Material mat in r.materials )
		{
			mat.shader = mainScriptReference.transSecretShader;
			Color c = mat.color;
			c.a = mainScriptReference.transLevel;
			mat.color = c;
		}
		r.transform.tag = "transObject";
		timelineManagerFunctionsReference.visibilityHash[r.transform.GetInstanceID()] = 1;
	}
	
	private GameObject findObject( string inValue )
	{
		int id = UnityBuiltins.parseInt( inValue );
		// An unknown ID finds null in both tables, renderersUnder then gives an empty list, and
		// the call changes nothing.
		return (GameObject) ( xmlFunctionsReference.extraGamObjHash.ContainsKey( id ) ? xmlFunctionsReference.extraGamObjHash[id] : xmlFunctionsReference.gamObjHash[id] );
	}
	
	private static List<Renderer> renderersUnder( GameObject obj )
	{
		List<Renderer> found = new List<Renderer>();
		if( obj != null )
		{
			if( obj.renderer != null )
				found.Add( obj.renderer );
			foreach( Transform child in obj.transform )
				found.AddRange( renderersUnder( child.gameObject ) );
		}
		return found;
	}
}

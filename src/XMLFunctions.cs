using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Walks the loaded model and builds the lookup tables the viewer works from: objects by transform
/// instance ID and by structure ID, the original shader of each material, the renderers, the
/// structure search and the picking colours.
/// </summary>
[Serializable]
public class XMLFunctions : MonoBehaviour
{
	public Hashtable gamObjHash = new Hashtable();
	public Hashtable gameobjectIDHash = new Hashtable();
	public Hashtable shaderHash = new Hashtable();
	public Hashtable extraGamObjHash = new Hashtable();
	public Hashtable extraShaderHash = new Hashtable();
	public List<Renderer> extraRenderers;
	public List<GameObject> extraExceptionObjects = new List<GameObject>();
	public List<ExceptionList> extraExceptionObjectLists = new List<ExceptionList>();
	
	private Main_VB mainScriptReference;
	private UtilityFunctions utilityFunctionsReference;
	private SearchFunctions searchFunctionsReference;
	private LoadingFunctions loadingFunctionsReference;
	
	public virtual void Awake()
	{
		mainScriptReference = (Main_VB) GetComponent( "Main_VB" );
		utilityFunctionsReference = (UtilityFunctions) GetComponent( "UtilityFunctions" );
		searchFunctionsReference = (SearchFunctions) GetComponent( "SearchFunctions" );
		loadingFunctionsReference = (LoadingFunctions) GetComponent( "LoadingFunctions" );
	}
	
	public virtual Hashtable getGamObjHash()
	{
		return gamObjHash;
	}
	
	public virtual Hashtable getGameobjectIDHash()
	{
		return gameobjectIDHash;
	}
	
	/// <summary>
	/// The renderers of the model and of the extra scenes' objects.
	/// </summary>
	public virtual List<Renderer> modelRenderers()
	{
		List<Renderer> all = new List<Renderer>( mainScriptReference.allRenderers );
		if( extraRenderers != null )
			all.AddRange( extraRenderers );
		return all;
	}
	
	/// <summary>
	/// Registers everything under root, then colours the parts for picking. The search index is
	/// rebuilt from the parts' names.
	/// </summary>
	public virtual void xmlGen( GameObject root )
	{
		mainScriptReference.allRenderers.Clear();
		searchFunctionsReference.ClearArrays();
		foreach( Transform child in root.transform )
			register( child, gamObjHash, shaderHash, mainScriptReference.allRenderers, true );
		searchFunctionsReference.initialize();
		loadingFunctionsReference.initColors();
	}
	
	/// <summary>
	/// Registers an object brought in by an extra scene in the extra tables, and colours its parts.
	/// </summary>
	public virtual void addExtraObjectData( GameObject obj )
	{
		if( extraRenderers == null )
			extraRenderers = new List<Renderer>();
		int first = extraRenderers.Count;
		register( obj.transform, extraGamObjHash, extraShaderHash, extraRenderers, false );
		// Colouring restores each material's shader from shaderHash, so the new names go there too.
		for( int i = first; i < extraRenderers.Count; i++ )
		{
			foreach( Material mat in extraRenderers[i].materials )
				shaderHash[mat.name] = extraShaderHash[mat.name];
			loadingFunctionsReference.initIndividualColor( extraRenderers[i].gameObject );
		}
	}
	
	public virtual void destroyExtraObjects()
	{
		extraGamObjHash.Clear();
		extraShaderHash.Clear();
		extraRenderers = null;
		extraExceptionObjects.Clear();
		extraExceptionObjectLists.Clear();
	}
	
	private void register( Transform t, Hashtable objects, Hashtable shaders, List<Renderer> renderers, bool searchable )
	{
		GameObject obj = t.gameObject;
		objects[t.GetInstanceID()] = obj;
		string id = utilityFunctionsReference.getID( obj );
		if( id != String.Empty )
			gameobjectIDHash[id] = obj;
		if( searchable )
			searchFunctionsReference.addEntry( obj.name, t.GetInstanceID(), obj.layer );
		if( obj.renderer != null )
		{
			renderers.Add( obj.renderer );
			foreach( Material mat in obj.renderer.materials )
				if( !shaders.ContainsKey( mat.name ) )
					shaders[mat.name] = mat.shader;
			obj.tag = "xmlObject";
		}
		foreach( Transform child in t )
			register( child, objects, shaders, renderers, searchable );
	}
}

using UnityEngine;
using System;

[Serializable]
public class UtilityFunctions : MonoBehaviour
{
	/// <summary>
	/// Puts the object and everything under it on the layer.
	/// </summary>
	public virtual void setLayer( GameObject obj, int layer )
	{
		obj.layer = layer;
		foreach( Transform child in obj.transform )
			setLayer( child.gameObject, layer );
	}
	
	/// <summary>
	/// The object itself when it has a renderer, else the first rendered object under it, else
	/// null.
	/// </summary>
	public virtual GameObject findRendererInGroup( GameObject obj )
	{
		if( obj.renderer != null )
			return obj;
		foreach( Transform child in obj.transform )
		{
			GameObject found = findRendererInGroup( child.gameObject );
			if( found != null )
				return found;
		}
		return null;
	}
	
	/// <summary>
	/// The system the part belongs to: its ancestor directly under "component". An object outside
	/// the model gives its own top ancestor.
	/// </summary>
	public virtual GameObject findSystem( GameObject obj )
	{
		Transform t = obj.transform;
		while( t.parent != null && t.parent.name != "component" )
			t = t.parent;
		return t.gameObject;
	}
	
	/// <summary>
	/// True when b is a or one of a's ancestors.
	/// </summary>
	public virtual bool isAncestor( Transform a, Transform b )
	{
		for( Transform t = a; t != null; t = t.parent )
			if( t == b )
				return true;
		return false;
	}
	
	/// <summary>
	/// The structure ID: the text after the first '~' of the name, or empty when there is none.
	/// </summary>
	public virtual string getID( GameObject obj )
	{
		int index = obj.name.IndexOf( "~" );
		return index == -1 ? String.Empty : obj.name.Substring( index + 1 );
	}
}

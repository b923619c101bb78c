using UnityEngine;
using System;
using System.Collections;
using UnityScript.Lang;

/// <summary>
/// Plays a view's timeline. The text holds one keyframe a line:
/// "startTime|pivot x,pivot y,pivot z,yaw,pitch,distance,0|hidden IDs|faded IDs|selected IDs",
/// the IDs being the structure IDs after '~' in the parts' names, separated by commas. From its
/// start time on, a keyframe puts the camera there and shows every other part solid.
/// </summary>
[Serializable]
public class TimelineManagerFunctions : MonoBehaviour
{
	public bool initialized;
	public bool onRails;
	public bool blinking;
	public bool fading;
	public bool timelinePlay;
	public bool exploreModeOn;
	public bool movieModeOn;
	public bool EXPLORE_FLAG;
	public float seekTime;
	public UnityScript.Lang.Array keyframes = new UnityScript.Lang.Array();
	// One Hashtable a keyframe, of the transform instance IDs that keyframe hides.
	public UnityScript.Lang.Array disabledObjects = new UnityScript.Lang.Array();
	public int lastExecutedFrame;
	public Hashtable visibilityHash = new Hashtable();
	public Hashtable selectionHash = new Hashtable();
	
	private int timelineCount;
	private Main_VB mainScriptReference;
	private CannedAnimationFunctions cannedAnimationFunctionsReference;
	private CameraFunctions cameraFunctionsReference;
	private GUIFunctions guiFunctionsReference;
	private SelectionFunctions selectionFunctionsReference;
	private VisibilityFunctions visibilityFunctionsReference;
	private XMLFunctions xmlFunctionsReference;
	
	public virtual void Awake()
	{
		mainScriptReference = (Main_VB) GetComponent( "Main_VB" );
		cannedAnimationFunctionsReference = (CannedAnimationFunctions) GetComponent( "CannedAnimationFunctions" );
		cameraFunctionsReference = (CameraFunctions) GetComponent( "CameraFunctions" );
		guiFunctionsReference = (GUIFunctions) GetComponent( "GUIFunctions" );
		selectionFunctionsReference = (SelectionFunctions) GetComponent( "SelectionFunctions" );
		visibilityFunctionsReference = (VisibilityFunctions) GetComponent( "VisibilityFunctions" );
		xmlFunctionsReference = (XMLFunctions) GetComponent( "XMLFunctions" );
	}
	
	/// <summary>
	/// Reads the timeline, puts the view at its first keyframe and plays it. A timeline started
	/// later replaces this one.
	/// </summary>
	public virtual IEnumerator initTimeline( string inValue )
	{
		int thisTimeline = ++timelineCount;
		initialized = false;
		timelinePlay = false;
		// The model of a level being loaded is registered by the next frame.
		yield return null;
		if( thisTimeline != timelineCount )
			yield break;
		
		keyframes = new UnityScript.Lang.Array();
		disabledObjects = new UnityScript.Lang.Array();
		foreach( string line in ( inValue ?? String.Empty ).Split( '\n' ) )
		{
			string[] fields = line.Trim().Split( '|' );
			if( fields[0] == String.Empty )
				continue;
			keyframeObject keyframe = new keyframeObject();
			keyframe.startTime = UnityBuiltins.parseFloat( fields[0] );
			keyframe.camera = fields.Length > 1 ? fields[1] : String.Empty;
			keyframe.hidden = idList( fields, 2 );
			keyframe.faded = idList( fields, 3 );
			keyframe.selected = idList( fields, 4 );
			keyframes.Add( keyframe );
			
			Hashtable hidden = new Hashtable();
			foreach( string id in keyframe.hidden )
				if( part( id ) != null )
					hidden[part( id ).transform.GetInstanceID()] = 1;
			disabledObjects.Add( hidden );
		}
		
		seekTime = 0;
		lastExecutedFrame = 0;
		selectionFunctionsReference.deselectAll( "placeholder" );
		guiFunctionsReference.showAll( "initTimeline" );
		guiFunctionsReference.resetView( "initTimeline" );
		if( keyframes.length > 0 )
			executeKeyframe( 0 );
		initialized = true;
		if( keyframes.length > 1 || cannedAnimationFunctionsReference.myAnimation != null )
			playTimeline( String.Empty );
	}
	
	/// <summary>
	/// inValue is "time|apply": the timeline goes to that time, and with apply "true" the view
	/// takes that time's keyframe.
	/// </summary>
	public virtual IEnumerator seekTimeline( string inValue )
	{
		string[] values = inValue.Split( '|' );
		seekTime = UnityBuiltins.parseFloat( values[0] );
		int frame = keyframeAt( seekTime );
		if( values.Length > 1 && values[1] == "true" && keyframes.length > 0 )
			executeKeyframe( frame );
		else
			lastExecutedFrame = frame;
		if( cannedAnimationFunctionsReference.myAnimation != null )
		{
			cannedAnimationFunctionsReference.gotoAndStop( values[0] );
			mainScriptReference.mainCamera.audio.time = seekTime;
		}
		yield break;
	}
	
	/// <summary>
	/// A chapter scene's timeline is its animation and narration, which stop and play with it.
	/// </summary>
	public virtual void stopTimeline( string inValue )
	{
		timelinePlay = false;
		if( cannedAnimationFunctionsReference.myAnimation != null )
		{
			cannedAnimationFunctionsReference.stopAnimation( inValue );
			mainScriptReference.mainCamera.audio.Pause();
		}
	}
	
	public virtual void playTimeline( string inValue )
	{
		timelinePlay = initialized;
		if( initialized && cannedAnimationFunctionsReference.myAnimation != null )
		{
			cannedAnimationFunctionsReference.playAnimation( inValue );
			mainScriptReference.mainCamera.audio.Play();
		}
	}
	
	public virtual void executeKeyframeCamera( int index )
	{
		if( index < keyframes.length && ( (keyframeObject) keyframes[index] ).camera != String.Empty )
			cameraFunctionsReference.cameraMove( ( (keyframeObject) keyframes[index] ).camera );
	}
	
	public virtual void Update()
	{
		if( !initialized || !timelinePlay )
			return;
		seekTime += Time.deltaTime;
		int frame = keyframeAt( seekTime );
		if( frame != lastExecutedFrame )
			executeKeyframe( frame );
		if( cannedAnimationFunctionsReference.myAnimation == null && frame >= keyframes.length - 1 )
		{
			timelinePlay = false;
			onRails = false;
		}
	}
	
	/// <summary>
	/// Hidden, faded and selected parts of one keyframe, and its camera while the timeline is on
	/// rails; off the rails the user has the camera.
	/// </summary>
	private void executeKeyframe( int index )
	{
		keyframeObject keyframe = (keyframeObject) keyframes[index];
		lastExecutedFrame = index;
		if( onRails )
			executeKeyframeCamera( index );
		guiFunctionsReference.showAll( String.Empty );
		foreach( string id in keyframe.faded )
			if( part( id ) != null )
				visibilityFunctionsReference.transparentObjectByID( String.Empty + part( id ).transform.GetInstanceID() );
		selectionFunctionsReference.deselectAll( "placeholder" );
		foreach( string id in keyframe.selected )
			if( part( id ) != null )
			{
				selectionFunctionsReference.selectObject( part( id ) );
				selectionHash[part( id ).transform.GetInstanceID()] = 1;
			}
	}
	
	/// <summary>
	/// The part with this structure ID in the loaded model, or null.
	/// </summary>
	private GameObject part( string id )
	{
		return (GameObject) xmlFunctionsReference.gameobjectIDHash[id];
	}
	
	private int keyframeAt( float time )
	{
		int index = 0;
		for( int i = 0; i < keyframes.length; i++ )
			if( ( (keyframeObject) keyframes[i] ).startTime <= time )
				index = i;
		return index;
	}
	
	private static string[] idList( string[] fields, int index )
	{
		return fields.Length > index && fields[index].Trim() != String.Empty ? fields[index].Replace( " ", String.Empty ).Split( ',' ) : new string[0];
	}
}

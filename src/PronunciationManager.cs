using UnityEngine;
using System;

/// <summary>
/// Plays the recorded pronunciation of a structure, found among the audio resources by the
/// structure's ID.
/// </summary>
[Serializable]
public class PronunciationManager : MonoBehaviour
{
	private Main_VB mainScriptReference;
	
	public virtual void Awake()
	{
		mainScriptReference = (Main_VB) GetComponent( "Main_VB" );
	}
	
	/// <summary>
	/// objName is the part's full name; its ID follows the first '~'.
	/// </summary>
	public virtual bool doesSoundExistForObject( string objName )
	{
		int index = objName.IndexOf( "~" );
		return index != -1 && findSound( objName.Substring( index + 1 ).Replace( "@", String.Empty ) ) != null;
	}
	
	public virtual void playSound( string soundName )
	{
		AudioSource source = mainScriptReference.mainCamera.audio;
		source.Stop();
		source.clip = findSound( soundName );
		source.Play();
	}
	
	private AudioClip findSound( string soundName )
	{
		return soundName == String.Empty ? null : Resources.Load( "audio/pronunciation/" + soundName ) as AudioClip;
	}
}

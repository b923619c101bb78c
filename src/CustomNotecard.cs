/*
 * Records one saved notecard: the constructor sets its system and file name, and the other fields
 * are set by other code.
 */
using UnityEngine;
using System;

[Serializable]
public class CustomNotecard
{
	public CustomNotecard( String newSystem, String newFileName )
	{
		system = newSystem;
		fileName = newFileName;
	}
	
	public String system;
	public String fileName;
	public String actualName;
	public String thumbPath;
	public Texture2D thumb;
	public int fileWidth;
	public int fileHeight;
}

using UnityEngine;
using System;

[Serializable]
public class CustomNotecard
{
	public CustomNotecard( String a, String b )
	{
		system = a;
		fileName = b;
	}
	
	public String system;
	public String fileName;
	public String actualName;
	public String thumbPath;
	public Texture2D thumb;
	public int fileWidth;
	public int fileHeight;
}

using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class indexedObject
{
	public indexedObject( String a, String b, String c, String d, String e, String f, int g )
	{
		type = a;
		sectionName = b;
		displayName = c;
		target = d;
		
		buttonNames = null;
		systemName = e;
		assetText = f;
		dlc = g;
	}
	
	public String type;
	public String sectionName;
	public String displayName;
	public String target;
	public String systemName;
	public String assetText;
	public int dlc;
	
	public List<String> buttonNames;
}

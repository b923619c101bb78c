/*
 * Serializable entry describing one indexed item by type, section, display name, target, system
 * name, asset text and an integer dlc value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class indexedObject
{
	public indexedObject( String newType, String newSectionName, String newDisplayName, String newTarget, String newSystemName, String newAssetText, int newDlc )
	{
		type = newType;
		sectionName = newSectionName;
		displayName = newDisplayName;
		target = newTarget;
		
		// buttonNames starts null rather than empty, so a list must be assigned before anything is
		// added.
		buttonNames = null;
		systemName = newSystemName;
		assetText = newAssetText;
		dlc = newDlc;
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

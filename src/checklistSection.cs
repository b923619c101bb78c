/*
 * Serializable named section whose bullets list starts null and must be assigned before use.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class checklistSection
{
	public checklistSection( String newName )
	{
		name = newName;
		bullets = null;
	}
	
	public String name;
	public List<checklistBullet> bullets;
}

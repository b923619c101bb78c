using System;
using System.Collections.Generic;

[Serializable]
public class checklistSection
{
	public checklistSection( String a )
	{
		name = a;
		bullets = null;
	}
	
	public String name;
	public List<checklistBullet> bullets;
}

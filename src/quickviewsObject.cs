/*
 * Serializable record for one quick view: a timeline name, short and full names, an originalSize
 * value and an isMale flag.
 */
using System;

[Serializable]
public class quickviewsObject
{
	public quickviewsObject( String newTimeline, String newShortName, String newFullName, float newOriginalSize, Boolean newIsMale )
	{
		timeline = newTimeline;
		shortName = newShortName;
		fullName = newFullName;
		originalSize = newOriginalSize;
		isMale = newIsMale;
	}
	
	public String timeline;
	public String shortName;
	public String fullName;
	public float originalSize;
	public Boolean isMale;
}

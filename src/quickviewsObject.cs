using System;

[Serializable]
public class quickviewsObject
{
	public quickviewsObject( String t, String s, String l, float o, Boolean m )
	{
		timeline = t;
		shortName = s;
		fullName = l;
		originalSize = o;
		isMale = m;
	}
	
	public String timeline;
	public String shortName;
	public String fullName;
	public float originalSize;
	public Boolean isMale;
}

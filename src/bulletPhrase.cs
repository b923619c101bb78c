using System;

[Serializable]
public class bulletPhrase
{
	public bulletPhrase( String a, String b, String c )
	{
		boldText = a;
		otherText = b;
		target = c;
	}
	
	public String boldText;
	public String otherText;
	public String target;
}

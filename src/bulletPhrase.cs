/*
 * Serializable phrase of a checklist bullet: bold text, plain text and a target string, filled by
 * the constructor.
 */
using System;

[Serializable]
public class bulletPhrase
{
	public bulletPhrase( String newBoldText, String newOtherText, String newTarget )
	{
		boldText = newBoldText;
		otherText = newOtherText;
		target = newTarget;
	}
	
	public String boldText;
	public String otherText;
	public String target;
}

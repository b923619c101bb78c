using System;

[Serializable]
public class reviewButton
{
	public reviewButton( String newName, String newTarget )
	{
		name = newName;
		// The target holds the given target and the name, e.g. ("Heart", "S1") gives "S1#Heart".
		target = newTarget + "#" + newName;
	}
	
	public virtual reviewButton clone()
	{
		// The constructor adds "#name" again, so the fields are set once more to keep the original
		// target.
		reviewButton clone = new reviewButton( name, target );
		clone.name = name;
		clone.target = target;
		
		return clone;
	}
	
	public String name;
	public String target;
}

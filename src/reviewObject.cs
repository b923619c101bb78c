using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class reviewObject
{
	public reviewObject( String newName, String newType, String newTarget, float newTime )
	{
		name = newName;
		type = newType;
		target = newTarget;
		time = newTime;
		text = null;
		buttons = null;
		scene = String.Empty;
	}
	
	/// <summary>
	/// Returns a copy with buttons sorted by target in ordinal order; a node without buttons keeps
	/// none. scene is not copied and resets to empty.
	/// </summary>
	public virtual reviewObject cloneWithSortedButtons()
	{
		reviewObject clone = new reviewObject( name, type, target, time );
		clone.text = text;
		if( buttons == null )
			return clone;
		
		List<reviewButton> buttonsClone = new List<reviewButton>();
		
		// Each button is cloned and inserted by binary search on target.
		foreach( reviewButton rButton in buttons )
		{
			reviewButton tempClonedButton = rButton.clone();
			
			if( buttonsClone.Count == 0 )
			{
				buttonsClone.Add( tempClonedButton );
			}
			else
			{
				int minRange = 0;
				int maxRange = buttonsClone.Count-1;
				while( true )
				{
					int currentRange = maxRange - minRange;
					
					int indexCheck = (int)Mathf.Floor(currentRange/2) + minRange;
					
					// Targets start with the prefix given to reviewButton and end in "#name", so
					// buttons sharing a prefix are ordered by name.
					if( String.CompareOrdinal( tempClonedButton.target, buttonsClone[indexCheck].target ) > 0 )
					{
						if( currentRange == 0 )
						{
							buttonsClone.Insert( indexCheck + 1, tempClonedButton );
							break;
						}
						// if this object is bigger, and the target positions don't differ
						if( minRange == indexCheck )
						{
							// the upper item of the pair is checked next
							minRange = maxRange;
							continue;
						}
						
						minRange = indexCheck;
						// this object is bigger, so lookup range becomes up
					}
					else if( String.CompareOrdinal( tempClonedButton.target, buttonsClone[indexCheck].target ) < 0 )
					{
						if( currentRange == 0 )
						{
							buttonsClone.Insert( indexCheck, tempClonedButton );
							break;
						}
						// if this object is smaller, and the target positions don't differ
						if( maxRange == indexCheck )
						{
							// moving down one will not help, so just insert it in
							buttonsClone.Insert( indexCheck, tempClonedButton );
							break;
						}
						
						// this object is smaller, so lookup range becomes down
						maxRange = indexCheck;
					}
					// no change, so put this at the index +1
					else
					{
						// Equal targets go after the match, which keeps input order.
						buttonsClone.Insert( indexCheck+1, tempClonedButton );
						break;
					}
				}
			}
		}
		
		clone.buttons = buttonsClone;

		
		return clone;
	}
	
	public String name;
	public String type;
	public String target;
	public String text;
	public float time;
	public String scene;
	public List<reviewButton> buttons;
}

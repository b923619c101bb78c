using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class reviewSection
{
	public reviewSection( String newName )
	{
		name = newName;
		bullet = String.Empty;
		nodes = null;
	}
	
	/// <summary>
	/// Returns a copy with nodes sorted by name in ordinal order, each node's buttons sorted too.
	/// nodes must not be null.
	/// </summary>
	public virtual reviewSection cloneWithSortedNodes()
	{
		reviewSection clone = new reviewSection( name );
	
		List<reviewObject> nodesClone = new List<reviewObject>();
		
		foreach( reviewObject rObj in nodes )
		{
			reviewObject tempClonedObj = rObj.cloneWithSortedButtons();
			
			// Each node goes in by binary search on the list built so far.
			if( nodesClone.Count == 0 )
			{
				nodesClone.Add( tempClonedObj );
			}
			else
			{
				int minRange = 0;
				int maxRange = nodesClone.Count-1;
				while( true )
				{
					int currentRange = maxRange - minRange;
					
					// The midpoint is the floor, so on a range of two the lower index is tested
					// first.
					int indexCheck = (int)Mathf.Floor(currentRange/2) + minRange;
					
					if( String.CompareOrdinal( tempClonedObj.name, nodesClone[indexCheck].name ) > 0 )
					{
						// When the range is one item, the larger item goes right after the
						// midpoint.
						if( currentRange == 0 )
						{
							nodesClone.Insert( indexCheck + 1, tempClonedObj );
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
					else if( String.CompareOrdinal( tempClonedObj.name, nodesClone[indexCheck].name ) < 0 )
					{
						// When the range is one item or the midpoint is already the upper bound,
						// the smaller item goes right before the midpoint.
						if( currentRange == 0 )
						{
							nodesClone.Insert( indexCheck, tempClonedObj );
							break;
						}
						// if this object is smaller, and the target positions don't differ
						if( maxRange == indexCheck )
						{
							// moving down one will not help, so just insert it in
							nodesClone.Insert( indexCheck, tempClonedObj );
							break;
						}
						
						// this object is smaller, so lookup range becomes down
						maxRange = indexCheck;
					}
					// no change, so put this at the index +1
					else
					{
						// Equal names go after the matching item, which keeps equal items in input
						// order.
						nodesClone.Insert( indexCheck+1, tempClonedObj );
						break;
					}

				}
			}
		}
		
		clone.nodes = nodesClone;

		
		return clone;
	}
	
	public String name;
	public String bullet;
	public List<reviewObject> nodes;
}

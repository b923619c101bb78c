using System;
using System.Collections.Generic;

[Serializable]
public class checklistBullet
{
	public checklistBullet( Boolean a )
	{
		continuous = a;
		phrases = null;
	}
	
	public Boolean continuous;
	public List<bulletPhrase> phrases;
}

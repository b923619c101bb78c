/*
 * Serializable bullet with a continuous flag and a phrase list that stays null until assigned.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class checklistBullet
{
	public checklistBullet( Boolean newContinuous )
	{
		continuous = newContinuous;
		phrases = null;
	}
	
	public Boolean continuous;
	public List<bulletPhrase> phrases;
}

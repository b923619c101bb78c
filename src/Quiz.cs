/*
 * Quiz data; the constructor starts questions empty and scene as an empty string, with the other
 * strings null until assigned.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Quiz
{
	public Quiz()
	{
		questions = new List<QuizQuestion>();
		scene = String.Empty;
	}
	
	public String shortName;
	public String fullName;
	public String type;
	public String system;
	public String chapter;
	public String scene;
	public Boolean isMale;
	public String timelineString;
	public List<QuizQuestion> questions;
}

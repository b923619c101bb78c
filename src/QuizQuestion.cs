/*
 * A prompt whose answers addPossibleAnswer appends in order; correctAnswer is an int, zero unless
 * set.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class QuizQuestion
{
	public QuizQuestion()
	{
		answers = new List<String>();
	}
	
	public virtual void addPossibleAnswer( String answer )
	{
		answers.Add( answer );
	}
	
	public String prompt;
	public List<String> answers;
	public int correctAnswer;
}

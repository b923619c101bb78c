/*
 * One answered question's prompt, result and correct answer, as three strings set by the
 * constructor.
 */
using System;

[Serializable]
public class QuestionRecord
{
	public QuestionRecord( String newQuestion, String newResult, String newCorrectAnswer )
	{
		question = newQuestion;
		result = newResult;
		correctAnswer = newCorrectAnswer;
	}
	
	public String question;
	public String result;
	public String correctAnswer;
}

using System;

[Serializable]
public class QuestionRecord
{
	public QuestionRecord( String a, String b, String c )
	{
		question = a;
		result = b;
		correctAnswer = c;
	}
	
	public String question;
	public String result;
	public String correctAnswer;
}

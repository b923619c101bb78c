/*
 * A named chapter holding quizzes; fullName stays null until assigned, and the list starts empty.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class QuizChapter
{
	public QuizChapter( String newName )
	{
		name = newName;
		quizzes = new List<Quiz>();
	}
	
	public String name;
	public String fullName;
	public List<Quiz> quizzes;
}

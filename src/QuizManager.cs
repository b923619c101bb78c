/*
 * Loads quiz chapters, quizzes and questions from an XML text resource, runs one quiz at a time,
 * grades answers, draws the quiz panel with immediate-mode GUI and stores the best score per quiz
 * in PlayerPrefs. Start parses the data into chapters, and startQuiz picks a quiz and resets the
 * per-run state. Each time displayQuiz runs, it reads the flags showingFeedback,
 * lastQuestionCorrect, remainingTries and sawAnswer. The grading methods set those flags, and
 * advanceQuestion clears them. "select" quizzes are answered by picking an object in the scene and
 * allow several tries; all other quiz types are multiple choice with a single attempt per
 * question.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class QuizManager : MonoBehaviour {
	
	/// <summary>
	/// Looked up by name in Awake, so an object called "RefMan" with a ReferenceManager component
	/// must exist before Start, which already calls guiMenu on it.
	/// </summary>
	public ReferenceManager refMan;
	public List<QuizChapter> chapters;
	public bool quizInProgress;
	public bool showingFeedback;
	public bool showingFinalResults;
	public bool lastQuestionCorrect;
	/// <summary>
	/// Starts at 3 in startQuiz and advanceQuestion, drops by one on each wrong "select" answer and
	/// is set to 0 when the answer is highlighted.
	/// </summary>
	public int remainingTries;
	/// <summary>
	/// True once the correct objects have been highlighted for the current question, which hides
	/// the "Try Again" and "Highlight" buttons and the incorrect message.
	/// </summary>
	public bool sawAnswer;
	public int lastAnswerIndex;
	/// <summary>
	/// One record per graded submission, so a "select" question answered wrongly twice and then
	/// correctly adds three records.
	/// </summary>
	public List<QuestionRecord> questionRecords;
	public Vector2 scrollPos;
	public Quiz chosenQuiz;
	/// <summary>
	/// -1 until startQuiz sets it to 0; when it equals the question count, advanceQuestion shows
	/// the final results.
	/// </summary>
	public int questionIdx = -1;
	public int correctQuestions;
	public bool showingQuizviews;
	private int rowCount = 6;
	
	private int qvStart;
	private int qvEnd;
	private Rect quizRect;
	
	void Awake () {
		refMan = (ReferenceManager)GameObject.Find("RefMan").GetComponent("ReferenceManager");
		chapters = null;
		quizInProgress = false;
		showingFeedback = false;
		showingFinalResults = false;
		lastQuestionCorrect = false;
		chosenQuiz = null;
		remainingTries = 0;
		sawAnswer = false;
		scrollPos = new Vector2(0,0);
	}
	
	
	void Start () {
		quizInProgress = false;
		// Placeholder size only; updateQuizRect replaces it before the panel is drawn or
		// hit-tested.
		quizRect = new Rect(0,0,100*refMan.guiMenu().guiModifier(),100*refMan.guiMenu().guiModifier());
		prepareQuizviewsFromXML("qv_quizzes");
	}
	
	public void showQuizviews(bool trueOrFalse) {
		showingQuizviews = trueOrFalse;
	}
	
	/// <summary>
	/// Streams through the XML once, keeping the open chapter, quiz and question. Each is added to
	/// its parent only when a following sibling or higher element starts, or when the input ends.
	/// If the resource is missing, chapters is left as an empty list.
	/// </summary>
	public void prepareQuizviewsFromXML(String filename) {
		TextAsset textAsset = Resources.Load("data/" + filename) as TextAsset;
		string chapterShortName="";
		
		QuizChapter newChapter = null;
		Quiz newQuiz = null;
		QuizQuestion newQuestion = null;
		
		string prevChapter = string.Empty;
		int chapterNumber = 0;
		// Suffix letters for quizzes that share the same chapter attribute, one letter per quiz in
		// a row.
		string[] letters = {"a","b","c","d","e","f","g","h","i","j","k","l","m","n","o","p","q","r","s","t","u","v","w","x","y","z"};
		
		int numAnswers = 0;
		
			
		string thisElementName = "";
		chapters = new List<QuizChapter>();
		if(textAsset != null)
		{
			System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(new System.IO.StringReader(textAsset.text));
			
			while (reader.Read()) {
				if(reader.NodeType==System.Xml.XmlNodeType.Element) {
					// Remembered so that the text nodes that follow can be assigned to the most
					// recently opened element.
					thisElementName = reader.Name;
					switch (reader.Name) {
						case "chapter":
							// A new chapter closes the pending question and quiz first, so they go
							// to the previous chapter and not to the new one.
							if(newQuestion!=null) {
								newQuiz.questions.Add(newQuestion);
								newQuestion = null;
								numAnswers=0;
							}
							if(newQuiz!=null) {
								newChapter.quizzes.Add (newQuiz);
								newQuiz = null;
							}
							
							if(newChapter!=null) chapters.Add(newChapter);
							chapterShortName = reader.GetAttribute("name");
							newChapter = new QuizChapter(chapterShortName);
							newChapter.fullName = reader.GetAttribute("fullName");
							break;
						case "quiz":
							if(newQuestion!=null) {
								newQuiz.questions.Add (newQuestion);
								newQuestion = null;
								numAnswers = 0;
							}
							if(newQuiz!=null) {
								newChapter.quizzes.Add (newQuiz);
								newQuiz = null;
							}	
							newQuiz = new Quiz();
							newQuiz.shortName = reader.GetAttribute("short");
							newQuiz.fullName = reader.GetAttribute("full");
							newQuiz.type = reader.GetAttribute("type");
							// A quiz takes the name of its enclosing chapter element, which is why
							// a quiz element needs a chapter before it.
							newQuiz.system = newChapter.name;
							newQuiz.chapter = reader.GetAttribute("chapter");
							if(reader.GetAttribute("scene")!=null)
								newQuiz.scene = reader.GetAttribute("scene");
							else
								newQuiz.scene = string.Empty;
							// Numbering restarts whenever the chapter attribute differs from that
							// of the quiz just before it. Example: three quizzes with chapter
							// "3.2", "3.2", "4.1" are named "3.a …", "3.b …", "4.a …".
							if(prevChapter==newQuiz.chapter)
								chapterNumber++;
							else {
								chapterNumber = 0;
								prevChapter = newQuiz.chapter;
							}
							// Only the text before the first dot of the chapter attribute is kept,
							// so "3.2" gives the prefix "3.".
							newQuiz.fullName = newQuiz.chapter.Split(new char[]{'.'})[0] + "." + letters[chapterNumber] + " " + newQuiz.fullName;
							if(reader.GetAttribute("male")=="true")
								newQuiz.isMale = true;
							break;
						case "timeline":
							break;
						case "question":
							// The previous question is added to the quiz before being replaced;
							// numAnswers restarts so that answer indices count from 0 within each
							// question.
							if(newQuestion!=null) {
								newQuiz.questions.Add (newQuestion);
								numAnswers = 0;
							}
							newQuestion = new QuizQuestion();
							break;
						case "prompt":
							break;
						case "answer":
							// The index is taken before numAnswers is incremented. Example:
							// answers A, B (correct="true"), C give correctAnswer 1.
							if(reader.GetAttribute("correct")!=null)
								if((reader.GetAttribute("correct")=="true")) {					
									newQuestion.correctAnswer = numAnswers;
								}
							numAnswers++;
							break;
					}
				}	
				// Only text content goes on from here; element nodes were handled above and every
				// other node type is skipped.
				if(reader.NodeType!=System.Xml.XmlNodeType.Text) {
					continue;
				}
				switch(thisElementName) {
					case "chapter":
						break;
					case "section":
						break;
					case "quiz":
						break;
					case "timeline":
						if(newQuiz != null)
							newQuiz.timelineString = reader.Value;
						break;
					case "question":
						break;
					case "prompt":
						if(newQuestion != null)
							newQuestion.prompt = reader.Value;
						break;
					case "answer":
						if(newQuestion != null)
							newQuestion.addPossibleAnswer(reader.Value);
						break;					
				}
			}
			// Flushes whatever is still open at the end of input, in the same question, quiz,
			// chapter order used inside the loop.
			if(newQuestion != null) {
				newQuiz.questions.Add(newQuestion);
				newQuestion = null;
				numAnswers = 0;
			}
			if(newQuiz != null) {
				newChapter.quizzes.Add(newQuiz);
				newQuiz = null;
			}
			if(newChapter != null) chapters.Add(newChapter);
		}
		textAsset = null;
		
	}
	
	/// <summary>
	/// Shuffles by drawing a random remaining question and moving it to a new list. Example: with
	/// [Q1,Q2,Q3], a draw of 0.5 picks index 1 (Q2), leaving [Q1,Q3]. The quiz's old list is
	/// emptied and replaced, so the new order lasts for later runs of the same quiz.
	/// </summary>
	public void randomizeQuestionOrder(Quiz quiz) {
		List<QuizQuestion> newQuestions = new List<QuizQuestion>();
		List<QuizQuestion> oldQuestions = quiz.questions;
		
		while(oldQuestions.Count > 0) {
			int randomIndex =(int)(UnityEngine.Random.value * oldQuestions.Count);
			newQuestions.Add(oldQuestions[randomIndex]);
			oldQuestions.RemoveAt(randomIndex);
		}
		quiz.questions = newQuestions;
	}
	
	/// <summary>
	/// Resets the run state and sets the quickviews fields on guiMenu. For "select" quizzes it also
	/// shuffles the questions, clears the scene selection and starts the quiz timeline as a
	/// coroutine.
	/// </summary>
	public void startQuiz(Quiz quizToBegin) {
		if(questionRecords != null) {
			questionRecords.Clear();
		}
		questionRecords = new List<QuestionRecord>();
		quizInProgress = true;
		showingFeedback = false;
		remainingTries = 3;
		chosenQuiz = quizToBegin;
		if(chosenQuiz.type == "select")
			randomizeQuestionOrder(chosenQuiz);
		questionIdx = 0;
		correctQuestions = 0;
		refMan.guiMenu().quickviewsFlag = false;
		// The current quickviews selection is saved into lastQuickviewsSelection before it is
		// cleared.
		refMan.guiMenu().lastQuickviewsSelection = refMan.guiMenu().quickviewsSelection;
		refMan.guiMenu().quickviewsSelection = string.Empty;
		
		refMan.guiMenu().quickviewsTimeline = chosenQuiz.timelineString;
		if(chosenQuiz.type == "select") {
			refMan.selectionFunctions().deselectAll("placeholder");
			StartCoroutine(refMan.timelineManager().initTimeline(chosenQuiz.timelineString));
		}
	}
	
	public void endQuiz() {
		refMan.selectionFunctions().deselectAll("placeholder");
		quizInProgress = false;
		showingFeedback = false;
		showingFinalResults = false;
		sawAnswer = false;
		remainingTries = 3;
	}
	
	public QuizQuestion getCurrentQuestion() {
		return chosenQuiz.questions[questionIdx];
	}
	
	/// <summary>
	/// Grades a "select" question using only the first selected object. Its name after the first
	/// "~" is compared with every answer string. Example: an object named "part~ABC" gives "ABC",
	/// which is correct if any answer equals "ABC". With no selection or no "~", the empty string
	/// is compared.
	/// </summary>
	public void gradeCurrentQuestion() {
		bool answerCorrect = true;
		UnityScript.Lang.Array selectedObjects = refMan.selectionFunctions().selectedObjects;
		GameObject g = null;
		string selectedProtein = string.Empty;
		if(selectedObjects.length > 0) {			
			g = selectedObjects[0] as GameObject;
			int tilde = g.name.IndexOf("~");
			if(tilde!=-1)
				selectedProtein = g.name.Substring(tilde+1,g.name.Length-(tilde+1));
		}
		bool selectedProteinIsAnAnswer = false;
		for(int i = 0; i < getCurrentQuestion().answers.Count; i++)
			if(getCurrentQuestion().answers[i] == selectedProtein)
				selectedProteinIsAnAnswer = true;
		
		QuestionRecord qr = null;
		// answerCorrect is always true, so this tests whether the selection matched an answer.
		if(selectedProteinIsAnAnswer == answerCorrect) { //RIGHT ANSWER
			giveFeedback(true);
			correctQuestions++;
			qr = new QuestionRecord(getCurrentQuestion().prompt,"Correct",String.Empty);
		}
		else {	//WRONG ANSWER
			// A wrong answer costs a try. The question stays the same, and the record stores no
			// correct-answer text.
			remainingTries--;	
			giveFeedback(false);
			qr = new QuestionRecord(getCurrentQuestion().prompt,"Incorrect",String.Empty);
		}
		questionRecords.Add(qr);
	}
	
	/// <summary>
	/// Multiple-choice grading by answer index. tries are not used, and the record stores the text
	/// of the correct answer for the saved results.
	/// </summary>
	public void gradeCurrentMCQuestion(int index) {
		QuestionRecord qr = null;
		lastAnswerIndex = index;
		if(getCurrentQuestion().correctAnswer == index) { //right
			giveFeedback(true);
			correctQuestions++;
			qr = new QuestionRecord(getCurrentQuestion().prompt,"Correct",getCurrentQuestion().answers[getCurrentQuestion().correctAnswer]);
		}
		else {
			giveFeedback(false);
			qr = new QuestionRecord(getCurrentQuestion().prompt,"Incorrect",getCurrentQuestion().answers[getCurrentQuestion().correctAnswer]);
		}
		questionRecords.Add(qr);
	}
	
	public void giveFeedback(bool correctness) {
		showingFeedback = true;
		lastQuestionCorrect = correctness;
	}
	
	/// <summary>
	/// Fades every visible object and deselects everything. Each answer string is looked up as an
	/// ID in the xmlFunctions hash, and the object found is shown and selected; answers with no
	/// object are skipped.
	/// </summary>
	public void selectCorrectAnswer() {
		GameObject g = null;
		refMan.selectionFunctions().deselectAll("placeholder");
		refMan.visibilityFunctions().transparentAllVisible();
		for(int i = 0; i < getCurrentQuestion().answers.Count; i++) {
			g = (GameObject)refMan.xmlFunctions().getGameobjectIDHash()[getCurrentQuestion().answers[i]];
			if(g!= null) {
				refMan.visibilityFunctions().showObject(g);
				refMan.selectionFunctions().selectObject(g);
			}
		}
	}
	
	/// <summary>
	/// Moves to the next question and resets the per-question flags. After the last question it
	/// shows the final results and saves them, otherwise a "select" quiz restarts its timeline.
	/// </summary>
	public void advanceQuestion() {
		questionIdx++;
		refMan.selectionFunctions().deselectAll("placeholder");
		showingFeedback = false;
		remainingTries = 3;
		sawAnswer = false;
		int questionCount = 0;
		if((questionIdx) >= chosenQuiz.questions.Count) {
			showingFinalResults = true;
			// Scores are keyed by chapter name and quiz full name. Example: system "Heart" and
			// fullName "3.a Intro" give keys "Heart_3.a Intro", "Heart_3.a Intro_numQuestions" and
			// "Heart_3.a Intro_question0" and so on.
			string quizKey = chosenQuiz.system + "_" + chosenQuiz.fullName;
			if(PlayerPrefs.HasKey(quizKey)) {
				// Only a strictly higher score replaces the stored one together with its
				// per-question records; an equal score keeps the earlier details.
				if(PlayerPrefs.GetInt(quizKey) < correctQuestions) {
					PlayerPrefs.SetInt(quizKey,correctQuestions);
					PlayerPrefs.SetInt(quizKey + "_numQuestions",questionRecords.Count);
					foreach(QuestionRecord q in questionRecords) {
						PlayerPrefs.SetString(quizKey + "_question" + questionCount, q.question);
						PlayerPrefs.SetString(quizKey + "_correctAnswer" + questionCount, q.correctAnswer);
						PlayerPrefs.SetString(quizKey + "_result" + questionCount, q.result);
						questionCount++;
					}
				}
			}
			else {
				PlayerPrefs.SetInt(quizKey,correctQuestions);
				PlayerPrefs.SetInt(quizKey + "_numQuestions",questionRecords.Count);
				foreach(QuestionRecord q in questionRecords) {
					PlayerPrefs.SetString(quizKey + "_question" + questionCount, q.question);
					PlayerPrefs.SetString(quizKey + "_correctAnswer" + questionCount, q.correctAnswer);
					PlayerPrefs.SetString(quizKey + "_result" + questionCount, q.result);
					questionCount++;
				}
			}
		}
		else if (chosenQuiz.type == "select") {
			StartCoroutine(refMan.timelineManager().initTimeline(chosenQuiz.timelineString));
		}
	}
	
	/// <summary>
	/// Returns false whenever no quiz is running. Otherwise it recomputes the panel rectangle and
	/// tests the point with inclusive left and top edges and exclusive right and bottom edges.
	/// </summary>
	public bool touchingQuizPanel(Vector2 coords) {
		bool touching  = false;
		if(quizInProgress) {
			updateQuizRect();
			if(coords.x >= quizRect.x && coords.x < quizRect.x + quizRect.width && coords.y >= quizRect.y && coords.y < quizRect.y + quizRect.height)
				touching = true;			
		}
		return touching;	
	}
	
	
	
	/// <summary>
	/// Draws the score summary. Pressing OK ends the quiz and clears showingFinalResults.
	/// </summary>
	public void displayFinalResults() {
		GUI.Box(new Rect(0,0,quizRect.width,30*refMan.guiMenu().guiModifier()),chosenQuiz.fullName,"QuizBar");
		GUI.Box (new Rect(0,30*refMan.guiMenu().guiModifier(),quizRect.width,quizRect.height-30),String.Empty,"QuizBackground");
		GUI.Box (new Rect(0,35*refMan.guiMenu().guiModifier(),quizRect.width,30*refMan.guiMenu().guiModifier()),"You got " + correctQuestions + " of " + chosenQuiz.questions.Count + " questions correct.","QuizText");
		if(GUI.Button(new Rect((quizRect.width-110*refMan.guiMenu().guiModifier())/2,65*refMan.guiMenu().guiModifier(),110*refMan.guiMenu().guiModifier(),30*refMan.guiMenu().guiModifier()),"OK","QuizButton")) {
			endQuiz();
		}
	}
	
	/// <summary>
	/// "select" quizzes use a strip 170 units high at the bottom of the screen, and other quizzes
	/// use 300. The panel and touchingQuizPanel recompute it each time.
	/// </summary>
	private void updateQuizRect() {
		if(chosenQuiz.type == "select")
			quizRect = new Rect(0,Screen.height-170*refMan.guiMenu().guiModifier(),Screen.width,170*refMan.guiMenu().guiModifier());
		else
			quizRect = new Rect(0,Screen.height-300*refMan.guiMenu().guiModifier(),Screen.width,300*refMan.guiMenu().guiModifier());
	}
	
	/// <summary>
	/// Draws the current question every time it runs, choosing between the "select" layout and the
	/// multiple-choice layout. Its buttons call grading, advancing or endQuiz, which change the
	/// flags read on the next pass.
	/// </summary>
	public void displayQuiz() {
		bool answerCorrect = true;
		updateQuizRect();
		QuizQuestion q = getCurrentQuestion();	
		GUI.Box(new Rect(0,0,quizRect.width,30*refMan.guiMenu().guiModifier()),chosenQuiz.fullName,"QuizBar");
		GUI.Box(new Rect(0,0,70*refMan.guiMenu().guiModifier(),30*refMan.guiMenu().guiModifier()), (questionIdx+1) + " of " + chosenQuiz.questions.Count, "QuizBar");
		GUI.Box (new Rect(0,30*refMan.guiMenu().guiModifier(),quizRect.width,quizRect.height-30),String.Empty,"QuizBackground");
		
		if(GUI.Button(new Rect(quizRect.width - 70*refMan.guiMenu().guiModifier(), 2*refMan.guiMenu().guiModifier(),50*refMan.guiMenu().guiModifier(),26*refMan.guiMenu().guiModifier()),"Quit","QuitButton")) {
			endQuiz();
		}
		float belowId = 82*refMan.guiMenu().guiModifier();
		
		if(chosenQuiz.type == "select") {
			if(showingFeedback == false) {
				GUI.Box(new Rect(0,(35)*refMan.guiMenu().guiModifier(), quizRect.width,30*refMan.guiMenu().guiModifier()),q.prompt + " (" + remainingTries + " tries left)","QuizText");
				if(GUI.Button(new Rect((quizRect.width - 110*refMan.guiMenu().guiModifier())/2,65*refMan.guiMenu().guiModifier(), 110*refMan.guiMenu().guiModifier(),30*refMan.guiMenu().guiModifier()),"Submit","QuizButton"))
					gradeCurrentQuestion();
			}
			else {
				GUI.Box(new Rect(0,35*refMan.guiMenu().guiModifier(),quizRect.width,30*refMan.guiMenu().guiModifier()),q.prompt + " (" + remainingTries + " tries left)","QuizText");
				// answerCorrect is always true, so this branches on whether the last grade was
				// correct.
				if(lastQuestionCorrect == answerCorrect) {
					GUI.Box (new Rect((quizRect.width-150*refMan.guiMenu().guiModifier())/2,belowId,150*refMan.guiMenu().guiModifier(),35*refMan.guiMenu().guiModifier()),"That is correct.","QuizText");
					if(GUI.Button(new Rect((quizRect.width - 110*refMan.guiMenu().guiModifier())/2,130*refMan.guiMenu().guiModifier(), 110*refMan.guiMenu().guiModifier(),30*refMan.guiMenu().guiModifier()),"Next","QuizButton"))
						advanceQuestion();
				}
				else {
					// With tries left and nothing highlighted yet, "Highlight" and "Try Again" sit
					// side by side, 60 units either side of centre. After a highlight only a
					// centred "Try Again" remains.
					if(remainingTries > 0) {
						if(sawAnswer == false) {
							if(GUI.Button(new Rect((quizRect.width - 110*refMan.guiMenu().guiModifier())/2-60*refMan.guiMenu().guiModifier(),65*refMan.guiMenu().guiModifier(),110*refMan.guiMenu().guiModifier(),30*refMan.guiMenu().guiModifier()),"Highlight","QuizButton")) {
								// Setting tries to 0 after highlighting means a later "Try Again"
								// shows the out-of-tries branch, which has no "Try Again" button.
								remainingTries = 0;
								selectCorrectAnswer();
								sawAnswer = true;
							}
							if(GUI.Button(new Rect((quizRect.width-110*refMan.guiMenu().guiModifier())/2+60*refMan.guiMenu().guiModifier(), 65*refMan.guiMenu().guiModifier(), 110*refMan.guiMenu().guiModifier(),30*refMan.guiMenu().guiModifier()),"Try Again","QuizButton"))
								showingFeedback = false;
						}
						else {
							if(GUI.Button(new Rect((quizRect.width-110*refMan.guiMenu().guiModifier())/2,65*refMan.guiMenu().guiModifier(), 110*refMan.guiMenu().guiModifier(),30*refMan.guiMenu().guiModifier()),"Try Again","QuizButton"))
								showingFeedback = false;
						}
						// The incorrect message moves down from 82 to 103 scaled units to clear
						// the button row at 65.
						belowId = 103*refMan.guiMenu().guiModifier();
					}
					else {
						if(sawAnswer == false) {
							if(GUI.Button(new Rect((quizRect.width-110*refMan.guiMenu().guiModifier())/2,65*refMan.guiMenu().guiModifier(),110*refMan.guiMenu().guiModifier(),30*refMan.guiMenu().guiModifier()),"Highlight","QuizButton")) {
								remainingTries = 0;
								selectCorrectAnswer();
								sawAnswer = true;
							}
							belowId = 103*refMan.guiMenu().guiModifier();
						}
					}
					if(sawAnswer == false)
						GUI.Box (new Rect((quizRect.width-150*refMan.guiMenu().guiModifier())/2,belowId,150*refMan.guiMenu().guiModifier(),35*refMan.guiMenu().guiModifier()),"That is incorrect.","QuizText");
					// "Next" is always offered after a wrong "select" answer, so the user can move
					// on before using up their tries.
					if(GUI.Button(new Rect((quizRect.width - 110*refMan.guiMenu().guiModifier())/2,130*refMan.guiMenu().guiModifier(), 110*refMan.guiMenu().guiModifier(),30*refMan.guiMenu().guiModifier()),"Next","QuizButton"))
						advanceQuestion();		
				}
			}
		}
		else {
			if(showingFeedback == false) {
				GUI.Box(new Rect(0,35,quizRect.width,110),q.prompt,"QuizTextMC");
				for(int i = 0; i < q.answers.Count; i++) {
					// Spreads the answer buttons, each 220 wide, with equal gaps. Example: width
					// 1000 and 4 answers give gaps of (1000−880)/4 = 30, so the buttons start at x
					// 15, 265, 515 and 765. These sizes are not multiplied by guiModifier.
					if(GUI.Button(new Rect((quizRect.width - 220*q.answers.Count)/q.answers.Count*(i+0.5f) + 220*i,145,220,120),q.answers[i],"QuizButtonMC"))
						gradeCurrentMCQuestion(i);
				}
			}
			else {
				GUI.Box(new Rect(0,35*refMan.guiMenu().guiModifier(),quizRect.width,110*refMan.guiMenu().guiModifier()),q.prompt,"QuizTextMC");
				if(lastQuestionCorrect == answerCorrect) {
					
					GUI.Box (new Rect((quizRect.width-150*refMan.guiMenu().guiModifier())/2,150,150*refMan.guiMenu().guiModifier(),35*refMan.guiMenu().guiModifier()),"That is correct.","QuizText");
					if(GUI.Button(new Rect((quizRect.width - 110*refMan.guiMenu().guiModifier())/2,220*refMan.guiMenu().guiModifier(), 110*refMan.guiMenu().guiModifier(),30*refMan.guiMenu().guiModifier()),"Next","QuizButton"))
						advanceQuestion();
				}
				else {
					GUI.Box (new Rect((quizRect.width-150*refMan.guiMenu().guiModifier())/2,150,150*refMan.guiMenu().guiModifier(),35*refMan.guiMenu().guiModifier()),"That is incorrect.","QuizText");
					if(GUI.Button(new Rect((quizRect.width - 110*refMan.guiMenu().guiModifier())/2,220*refMan.guiMenu().guiModifier(), 110*refMan.guiMenu().guiModifier(),30*refMan.guiMenu().guiModifier()),"Next","QuizButton"))
						advanceQuestion();
				}
			}
		}
	}
}

/*
 * Plays the quiz flows through App commands against the QuizManager found on "QuizMan". The tests
 * cover the chapter list and its locks, multiple choice and select questions, scores kept across a
 * restart, exiting, and quizzes started from the course review. TakeFromList is the shared entry:
 * home, the TakeQuiz list, the named quiz, then its "Take Quiz" popup. Assertions read the drawn
 * GUI as well as manager fields such as chosenQuiz, correctQuestions and quizInProgress.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class QuizTests
{
    static QuizManager Quizzes => GameObject.Find("QuizMan").GetComponent<QuizManager>();

    static void TakeFromList(string quiz)
    {
        App.Home();
        App.Run("press TakeQuiz", "frames 2", "press " + quiz, "frames 1", "press Take Quiz", "frames 5");
    }

    [Fact]
    public void TheQuizListShowsAChapterPerSystemAndLocksPaidOnes()
    {
        App.Home();
        App.Run("press TakeQuiz", "frames 2");
        Assert.Equal(12, Quizzes.chapters.Count);
        Assert.NotNull(App.Drawn("Respiratory System"));
        Assert.NotNull(App.Drawn("1.a Respiratory Structures"));
        Assert.NotNull(App.Drawn("1.b Respiratory Review"));
        // LockedView marks paid chapters. Respiratory quizzes are open, while "2.a Heart Review"
        // later answers with a BUY offer.
        Assert.NotNull(App.Drawn("LockedView"));
        // A drag behind the take-quiz popup that ends on a thumbnail leaves the list disabled.
        App.Run("press 1.a Respiratory Structures", "frames 1", "drag 400 450 150 170", "frames 1");
        Assert.NotNull(App.Drawn("Take Quiz"));
        Assert.False(App.Drawn("Digestive System").enabled);
        // The click at (500, 100) leaves the popup, and a locked quiz is then offered for purchase
        // instead of opened.
        App.Run("click 500 100", "frames 1", "press 2.a Heart Review", "frames 1");
        Assert.NotNull(App.Drawn("BUY"));
    }

    [Fact]
    public void AMultipleChoiceQuizIsGradedRecordedAndRemembered()
    {
        TakeFromList("1.b Respiratory Review");
        // Answers keep display order, and the right one for question 1 is the second, "The right
        // lung".
        Assert.Equal(new[] { "The left lung", "The right lung", "Both lungs" }, Quizzes.chosenQuiz.questions[0].answers);
        App.Run("press The right lung", "frames 1");
        Assert.NotNull(App.Drawn("That is correct."));
        App.Run("press Next Question", "frames 1", "press In the trachea", "frames 1");
        Assert.NotNull(App.Drawn("That is incorrect."));
        // A wrong answer still allows See Answer, which gives the right choice the pressed button
        // style.
        App.Run("press See Answer", "frames 1");
        Assert.Equal("GenericBlueBtnDown", App.Drawn("In the alveoli").style);
        App.Run("press Next Question", "frames 1", "press The trachea", "frames 1", "press Finish Quiz", "frames 1");
        // Questions 1 and 3 were right, giving 2 of 3.
        Assert.NotNull(App.Drawn("You got 2 out of 3 questions correct."));
        App.Run("press See Results", "frames 1");
        // Results carry one Correct or Incorrect label per question in order, with the missed
        // question's right answer shown.
        Assert.Equal(new[] { "Correct", "Incorrect", "Correct" }, GUI.Drawn.Where(d => d.style.StartsWith("QuizTextBig") && d.style.EndsWith("Red") || d.style.EndsWith("Green")).Select(d => d.text));
        Assert.NotNull(App.Drawn("Correct answer: In the alveoli\n"));
        App.Run("press View Quiz Record", "frames 2");
        Assert.NotNull(App.Drawn("Quizzes"));

        App.Restart();
        App.Run("press TakeQuiz", "frames 2");
        // After a restart the list shows the stored score. Two of three is 66.67 percent, drawn as
        // 66, so the fraction is cut rather than rounded to 67.
        Assert.NotNull(App.Drawn("2 out of 3 correct \n(66%)"));
        App.Run("press 1.b Respiratory Review", "frames 1", "press See Results", "frames 1");
        Assert.NotNull(App.Drawn("Correct answer: In the alveoli\n"));
        App.Run("press View Quiz Record", "frames 1", "press 1.b Respiratory Review", "frames 1", "press Retake Quiz", "frames 2");
        // Retaking starts again from question 1.
        Assert.NotNull(App.Drawn("1. Which lung has three lobes?"));
        App.NoErrors();
    }

    [Fact]
    public void ASelectQuizShowsTheAnswerAndGradesTheSelectedPart()
    {
        TakeFromList("1.a Respiratory Structures");
        // The body's timeline must be initialized once a select question is showing.
        Assert.True(App.Body<TimelineManagerFunctions>().initialized);
        // Submitting before the answer part is selected is graded incorrect.
        App.Run("press Submit", "frames 1");
        Assert.NotNull(App.Drawn("That is incorrect."));
        var answer = Quizzes.getCurrentQuestion().answers.Single();
        App.Run("press See Answer", "frames 1");
        // See Answer highlights the question's single answer part.
        Assert.True(App.Highlighted(answer));
        App.Run("press Next Question", "frames 5");
        // The next answer part is selected by ID and submitted. Only one answer counts as correct,
        // because the first question was missed.
        App.Send("selectObjectByID", Quizzes.getCurrentQuestion().answers.Single());
        App.Run("press Submit", "frames 1");
        Assert.NotNull(App.Drawn("That is correct."));
        Assert.Equal(1, Quizzes.correctQuestions);
        Assert.True(Quizzes.touchingQuizPanel(new Vector2(500, 700)));
        App.NoErrors();
    }

    [Fact]
    public void ASelectQuizLoadsTheModelViewWhenAChapterSceneIsShowing()
    {
        App.Home();
        // With _load_content set to 0, a chapter scene is showing when the select quiz starts. The
        // 40 frames that follow let the quiz replace it, leaving _load_content at 24 and no
        // chapter animation.
        App.Run("pref _load_content 0", "frames 20", "press TakeQuiz", "frames 2", "press 1.a Respiratory Structures", "frames 1", "press Take Quiz", "frames 1");
        App.Run("frames 40");
        Assert.Equal(24, PlayerPrefs.GetInt("_load_content"));
        Assert.Null(App.Body<CannedAnimationFunctions>().myAnimation);
        Assert.True(Quizzes.quizInProgress);
        Assert.NotNull(App.Drawn("Submit"));
    }

    [Fact]
    public void ExitQuizAsksFirstAndReturnsWhereTheQuizCameFrom()
    {
        TakeFromList("1.b Respiratory Review");
        App.Run("press Exit Quiz", "frames 1");
        // The first Exit Quiz only asks. Continue Quiz keeps the quiz running, while Exit Quiz in
        // the prompt ends it and returns to the Quizzes list.
        Assert.NotNull(App.Drawn("Continue Quiz"));
        App.Run("press Continue Quiz", "frames 1");
        Assert.True(Quizzes.quizInProgress);
        App.Run("press Exit Quiz", "frames 1", "press Exit Quiz", "frames 2");
        Assert.False(Quizzes.quizInProgress);
        Assert.NotNull(App.Drawn("Quizzes"));
    }

    [Fact]
    public void TheReviewStartsItsChaptersQuizzes()
    {
        App.Home();
        // The drag from x 700 to 200 scrolls the Respiratory strip so that "1.b Multiple Choice
        // Quiz" can be pressed.
        App.Run("press CourseReview", "frames 2", "press Respiratory", "frames 1", "drag 700 230 200 230", "frames 1", "press 1.b Multiple Choice Quiz", "frames 2");
        Assert.Equal("resp_mc", Quizzes.chosenQuiz.shortName);
        Assert.NotNull(App.Drawn("1. Which lung has three lobes?"));
        App.Run("press Exit Quiz", "frames 1", "press Exit Quiz", "frames 2");
        // Exiting a quiz started from the review returns to Course Topics, not to the quiz list.
        Assert.NotNull(App.Drawn("Course Topics"));

        App.Run("press 1.6 Lung Lobes", "frames 5", "press ButtonNext", "frames 1", "press Go To Quiz", "frames 10");
        // The chapter-end Go To Quiz starts the select quiz, resp_select, not the multiple choice
        // one.
        Assert.Equal("resp_select", Quizzes.chosenQuiz.shortName);
        Assert.NotNull(App.Drawn("Submit"));
        App.NoErrors();
    }
}

/*
 * Starts the app from nothing, waits for loading to end on the home screen, and then checks the
 * home buttons, the model's registered parts and state, and that no exception was logged.
 * Engine.Frame runs one frame so the loading flag can be seen set. App.Until then waits for the
 * CourseReview button.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstLoadEndsOnTheHomeScreenWithTheModelRegistered()
    {
        App.Start();
        Engine.Frame();
        Assert.True(App.Body<guiMenu>().currentlyLoading);
        App.Until(() => App.Drawn("CourseReview") != null);
        App.Run("frames 2");

        foreach (var button in new[] { "CourseReview", "TakeQuiz", "ContactUs", "AccessHelp" })
            Assert.NotNull(App.Drawn(button));
        Assert.Contains(GUI.Drawn, d => d.text.StartsWith("Version 1.0"));
        Assert.True(App.Body<TimelineManagerFunctions>().initialized);
        Assert.Equal("female", App.Body<Main_VB>().gender);
        Assert.NotNull(App.Body<XMLFunctions>().gameobjectIDHash["001403"]);
        // The female model's bladder part is put on layer 11 once loading ends.
        Assert.Equal(11, GameObject.Find("Bladder#Female Dummy~001568").layer);
        Assert.NotEmpty(App.Body<Main_VB>().colorHash.Values);
        Assert.DoesNotContain("Exception:", App.Log.ToString());

        App.Run("press CourseReview", "frames 5");
        Assert.NotNull(App.Drawn("Respiratory"));
        Assert.NotNull(App.Drawn("10.1 The Animal Cell"));
    }
}

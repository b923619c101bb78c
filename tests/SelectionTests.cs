/*
 * Checks how parts of the body model are selected, shown and described. Clicks and page messages
 * select or clear parts, multiple select keeps adding them, the object tools hide, fade and show,
 * and the breadcrumb climbs to parent systems. The definition and sound buttons act on the
 * selection. Each test opens the lungs view, where 001403 starts selected, and drives
 * SelectionFunctions through App.Send, "send" commands and button presses, reading renderers,
 * shaders, highlight state and the App log.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SelectionTests
{
    static SelectionFunctions Selection => App.Body<SelectionFunctions>();

    [Fact]
    public void AClickOnEmptySpaceClearsTheSelection()
    {
        App.Open("Respiratory", "1.1 The Lungs");
        Assert.Equal(App.Part("001403"), Selection.lastSelectedObject);
        // The point (600, 400) hits no part, so the click clears both lastSelectedObject and the
        // highlight.
        App.Run("click 600 400");
        Assert.Null(Selection.lastSelectedObject);
        Assert.False(App.Highlighted("001403"));
        App.NoErrors();
    }

    [Fact]
    public void ThePageSelectsAndDeselectsPartsByID()
    {
        App.Open("Respiratory", "1.1 The Lungs");
        App.Send("selectObjectByID", "001380");
        Assert.True(App.Highlighted("001380"));
        // Selecting by ID also names the part in the bar's bold text.
        Assert.Contains("Trachea", App.Drawn("BarTextBold").text);
        App.Send("deselectObjectByID", "001380");
        Assert.False(App.Highlighted("001380"));

        // The digestive copy of the pharynx stands in for the respiratory one it duplicates.
        App.Send("selectObjectByID", "001376");
        Assert.True(App.Highlighted("001255"));
        App.Run("send Body~deselectAll~x");
        Assert.Equal(0, Selection.selectedObjects.length);

        // A hidden part is not selected as a visible one.
        App.Part("001396").renderer.enabled = false;
        App.Send("selectVisibleObjectByID", "001396");
        Assert.Equal(0, Selection.selectedObjects.length);

        // An empty ID is the page's mistake; the app goes on.
        App.Send("selectObjectByID", "");
        // The failure only shows as a logged NullReferenceException. The next valid ID is still
        // selected.
        Assert.Contains("Exception: NullReferenceException", App.Log.ToString());
        App.Send("selectObjectByID", "001380");
        Assert.True(App.Highlighted("001380"));
    }

    [Fact]
    public void MultipleSelectKeepsSelectionsUntilDeselectAll()
    {
        App.Open("Respiratory", "1.1 The Lungs");
        App.Run("send Body~deselectAll~x");
        App.Send("selectObjectByID", "001380");
        App.Run("frames 2", "press Multiple Select", "frames 2");
        // Multiple Select is recorded as shiftDown on Main_VB.
        Assert.True(App.Body<Main_VB>().shiftDown);
        App.Send("selectObjectByID", "001396");
        // While shiftDown is set, a click on empty space keeps both selections, unlike the
        // single-select clearing test above.
        App.Run("click 600 400", "frames 1");
        Assert.Equal(2, Selection.selectedObjects.length);
        App.Run("press Deselect All", "frames 1");
        Assert.Equal(0, Selection.selectedObjects.length);
        App.Send("selectObjectByID", "001396");
        App.Run("frames 2", "press Single Select", "frames 1");
        // Single Select clears shiftDown again.
        Assert.False(App.Body<Main_VB>().shiftDown);
    }

    [Fact]
    public void TheObjectToolsActOnTheSelectionAndTellThePage()
    {
        App.Open("Respiratory", "1.1 The Lungs");
        App.Send("selectObjectByID", "001380");
        // Hide turns the renderer off. Fade turns it back on with the TransSecret shader, and Show
        // restores Diffuse.
        App.Run("frames 2", "press Hide", "frames 1");
        Assert.False(App.Part("001380").renderer.enabled);
        App.Run("press Fade", "frames 1");
        Assert.True(App.Part("001380").renderer.enabled);
        Assert.Equal("TransSecret", App.Part("001380").renderer.material.shader.name);
        App.Run("press Show", "frames 1");
        Assert.Equal("Diffuse", App.Part("001380").renderer.material.shader.name);
        App.Run("press Fade Others", "frames 1");
        // Fade Others drops other parts to alpha 0.3, checked to 3 decimals, and leaves the
        // selection opaque. Hide Others then turns off a part outside the selection.
        Assert.Equal(0.3f, App.Part("001396").renderer.material.color.a, 3);
        Assert.Equal(1, App.Part("001380").renderer.material.color.a);
        App.Run("press Hide Others", "frames 1");
        Assert.False(App.Part("001010").renderer.enabled);
        Assert.True(App.Part("001380").renderer.enabled);
        var log = App.Log.ToString();
        // Each of these tools is reported to the page by an ExternalCall to its matching unity
        // function.
        foreach (var call in new[] { "unityHide(", "unityShow(", "unityHideOthers(" }) Assert.Contains("ExternalCall " + call, log);

        // Parts of one exception list go together.
        App.Run("send Body~deselectAll~x");
        App.Send("selectObjectByID", "100053");
        App.Run("frames 1", "press Show", "press Hide", "frames 1");
        // Show and then Hide on 100053 also hide 100051, which is on the same list.
        Assert.False(App.Part("100051").renderer.enabled);

        // A two-finger tap turns hidden to solid, solid to see-through, see-through to hidden.
        App.Run("tap2 600 400");
        Assert.True(App.Part("100053").renderer.enabled);
        App.Run("tap2 600 400");
        Assert.Equal("TransSecret", App.Part("100053").renderer.material.shader.name);
        App.Run("tap2 600 400");
        Assert.False(App.Part("100053").renderer.enabled);

        var distance = App.View().z;
        // Spreading two fingers from 100 to 300 apart zooms in, lowering App.View().z.
        App.Run("pinch 600 400 100 300");
        Assert.True(App.View().z < distance);
        App.NoErrors();
    }

    [Fact]
    public void TheBreadcrumbSelectsAncestorsAndKeepsPaidSystemsLocked()
    {
        App.Open("Respiratory", "1.1 The Lungs");
        App.Send("selectObjectByID", "000703");
        App.Run("frames 1");
        // Selecting 000703 puts its system, Circulatory, in the breadcrumb.
        Assert.NotNull(App.Drawn("Circulatory (Cardiovascular) System"));
        App.Run("press Heart", "frames 1");
        Assert.NotEqual(App.Part("000650"), Selection.lastSelectedObject);
        // Heart lies in a locked system, so pressing it selects nothing new and offers BUY.
        Assert.NotNull(App.Drawn("BUY"));

        App.Run("click 1001 23", "send Body~deselectAll~x");
        App.Send("selectObjectByID", "001380");
        App.Run("frames 1", "press Respiratory System", "frames 1");
        // The Respiratory System crumb selects a dummy object whose name joins the label and an ID
        // after "#dummy~". The system's parts, such as 001396, are then highlighted.
        Assert.Equal("Respiratory System#dummy~000002", Selection.lastSelectedObject.name);
        Assert.True(App.Highlighted("001396"));
    }

    [Fact]
    public void TheDefinitionPanelShowsTheSelectedPartsDefinition()
    {
        App.Open("Respiratory", "1.1 The Lungs");
        App.Send("selectObjectByID", "001403");
        App.Run("frames 1", "press DefinitionBtn", "frames 1");
        // The definition is drawn as one item with a line break between its sentences.
        Assert.Contains(GUI.Drawn, d => d.text == "The left lung has two lobes.\nIt is smaller than the right lung, leaving room for the heart.");
        App.Send("selectObjectByID", "001010");
        App.Run("frames 1");
        // Changing the selection while the panel is open updates it, and 001010 has no definition.
        Assert.NotNull(App.Drawn("No definition available."));
    }

    [Fact]
    public void TheSoundButtonPlaysThePartsPronunciation()
    {
        App.Open("Respiratory", "1.1 The Lungs");
        App.Send("selectObjectByID", "001403");
        App.Run("frames 1", "press SoundBtn");
        // The pronunciation clip is named by the part's ID.
        Assert.Contains("AudioSource plays '001403'", App.Log.ToString());
    }
}

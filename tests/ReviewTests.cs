/*
 * Exercises the course review index: switching systems, locked paid content, movie and image
 * nodes, the checklist, text search, structure search and strip scrolling. Index opens home at a
 * chosen screen height, 768 by default, and enters CourseReview. The strip test passes 480 to get
 * a list that scrolls. Checks read drawn GUI items, PlayerPrefs, the App log and the
 * SearchFunctions results.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ReviewTests
{
    static void Index(int height = 768)
    {
        App.Home(height: height);
        App.Run("press CourseReview", "frames 2");
    }

    [Fact]
    public void TheIndexSwitchesSystemsAndLocksPaidContent()
    {
        Index();
        // Cells is the system selected on entry.
        Assert.Equal("SystemTitleTextSelected", App.Drawn("Cells").style);
        Assert.NotNull(App.Drawn("Course Topics"));
        App.Run("press SelectUnitBtn", "frames 1");
        // The systems box lies above the thumbnails: a click on a system over one opens nothing.
        var nervous = GUI.Drawn.First(d => d.text == "Nervous" && d.style == "SystemsBoxBtn").rect;
        // This first proves the click point lies over the 10.2 Mitosis thumbnail, so the click
        // tests the overlap and not an empty area.
        Assert.True(App.Drawn("10.2 Mitosis").rect.Contains(new Vector2(250, nervous.y + 10)));
        App.Run("click 250 " + (nervous.y + 10), "frames 2");
        Assert.NotNull(App.Drawn("9.The Nervous System"));
        Assert.NotNull(App.Drawn("LockedView"));
        App.Run("press 9.1 The Brain", "frames 1");
        Assert.NotNull(App.Drawn("BUY"));

        App.Run("click 1001 23", "frames 1", "press Respiratory", "frames 1");
        Assert.NotNull(App.Drawn("1.The Respiratory System"));
        Assert.Null(App.Drawn("LockedView"));
    }

    [Fact]
    public void AMovieNodeHandsItsFileToTheDevicePlayer()
    {
        Index();
        App.Run("press 10.2 Mitosis", "frames 2");
        // The movie node draws a "<mitosis>" item. PlayBtn hands the file, with ".mp4" added, to
        // Handheld.PlayFullScreenMovie, and the review stays on the node.
        Assert.Contains(GUI.Drawn, d => d.text == "<mitosis>");
        App.Run("press PlayBtn", "frames 1");
        Assert.Contains("Handheld.PlayFullScreenMovie mitosis.mp4", App.Log.ToString());
        Assert.NotNull(App.Drawn("10.2 Mitosis"));
    }

    [Fact]
    public void AnImageNodeShowsItsImageAndTheChapterEnd()
    {
        Index();
        App.Run("press 10.3 Cell Division", "frames 2");
        Assert.Contains(GUI.Drawn, d => d.text == "<cell_division>");
        Assert.NotNull(App.Drawn("You have reached the end of this chapter."));
        App.NoErrors();
    }

    [Fact]
    public void TheChecklistKeepsTicksCountsThemAndLinksToContent()
    {
        Index();
        App.Run("press ReviewChecklistBtn", "frames 1");
        // The Cells checklist has three items. Ticking one gives 1 of 3, shown as 33 percent since
        // 1/3 is 33.3.
        Assert.NotNull(App.Drawn("0 of 3 complete (0%)"));
        var toggle = GUI.Drawn.First(d => d.kind == "Toggle");
        App.Run("click " + (toggle.rect.x + 5) + " " + (toggle.rect.y + 5), "frames 1");
        Assert.NotNull(App.Drawn("1 of 3 complete (33%)"));
        // The tick is stored as 1 in PlayerPrefs, under a key that runs the system, chapter and
        // item text together with no separator.
        Assert.Equal(1, PlayerPrefs.GetInt("Cells10.CellsThe parts of an animal cell"));

        // The "10.3" link opens the node, and the counts are no longer drawn. Record Progress at
        // the chapter end brings the checklist back with the tick kept.
        App.Run("press 10.3", "frames 2");
        Assert.NotNull(App.Drawn("10.3 Cell Division"));
        Assert.Null(App.Drawn("1 of 3 complete (33%)"));

        App.Run("press Record Progress", "frames 1");
        Assert.NotNull(App.Drawn("1 of 3 complete (33%)"));
        App.NoErrors();
    }

    [Fact]
    public void SearchFindsViewsByTextGroupedBySystem()
    {
        Index();
        App.Run("press SearchBtn", "type lu", "frames 1");
        // Two characters are refused, while "lung" with four runs the search.
        Assert.NotNull(App.Drawn("Please provide a search string of at least 3 characters."));
        App.Run("press SearchBtn", "type lung", "frames 1");
        Assert.NotNull(App.Drawn("Search"));
        var found = GUI.Drawn.Where(d => d.style == "QuickviewsThumb").Select(d => d.text).ToArray();
        // Results keep the thumbnails' order, and the system name "Respiratory" is drawn with its
        // group.
        Assert.Equal(new[] { "1.1 The Lungs", "1.2 The Airways", "1.3 Breathing", "1.6 Lung Lobes" }, found);
        Assert.NotNull(App.Drawn("Respiratory"));
        App.Run("press 1.6 Lung Lobes", "frames 2");
        Assert.NotNull(App.Drawn("Each lung is divided into lobes."));
        App.NoErrors();
    }

    [Fact]
    public void TheStructureSearchRanksPartsByName()
    {
        App.Home();
        var search = App.Body<SearchFunctions>();
        // The send command takes the object, method and argument separated by "~".
        App.Run("send Body~search~lung", "frames 2");
        var results = search.getLatestResults().Cast<ResultObject>().Select(r => r.origStr).ToArray();
        // Only the first two results are sorted before comparing. The two lungs may come in either
        // order but must rank ahead of the rest, and an unrelated part such as Bladder is not
        // returned.
        Assert.Equal(new[] { "Lung, L", "Lung, R" }, results.Take(2).OrderBy(r => r));
        Assert.DoesNotContain("Bladder", results);
        App.Run("send Body~search~stomach", "frames 2");
        // For "stomach" the part with that exact name ranks first.
        Assert.Equal("Stomach", search.getLatestResults().Cast<ResultObject>().First().origStr);
    }

    [Fact]
    public void ADragScrollsAStripAndItsEndOpensNothing()
    {
        Index();
        App.Run("press Respiratory", "frames 1");
        var first = App.Drawn("1.1 The Lungs").rect.x;
        App.Run("drag 700 230 300 230", "frames 1");
        // The drag moves the strip 400 pixels left. With thumbnails 185 apart, 1.4 began at first
        // + 3 * 185, so it must now lie more than 300 pixels left of there.
        Assert.True(App.Drawn("1.4 Alveoli").rect.x < first + 3 * 185 - 300);
        // The release must open nothing: the thumbnail is left disabled and Course Topics is still
        // drawn.
        Assert.False(App.Drawn("1.4 Alveoli").enabled);
        Assert.NotNull(App.Drawn("Course Topics"));

        // Up a scrolled list: the release lands on a thumbnail that has moved under it.
        Index(480);
        App.Run("press Circulatory", "frames 1");
        var top = App.Drawn("3.Blood Vessels").rect.y;
        var thumb = App.Drawn("3.2 Circulation").rect;
        var x = thumb.x + thumb.width / 2;
        // The drag starts one pixel inside 3.2 Circulation and goes 114 pixels up. The header must
        // rise more than 100 pixels, and no BUY offer may appear for the thumbnail that ends under
        // the release.
        App.Run("drag " + x + " " + (thumb.y + 1) + " " + x + " " + (thumb.y - 113), "frames 1");
        Assert.True(App.Drawn("3.Blood Vessels").rect.y < top - 100);
        Assert.Null(App.Drawn("BUY"));
        Assert.NotNull(App.Drawn("Course Topics"));
    }
}

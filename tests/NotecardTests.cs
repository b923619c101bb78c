/*
 * Drives the notecard drawing overlay end to end through App commands. Draw opens the "1.1 The
 * Lungs" view and presses NotecardBtn, which is the common setup for every test except the q-key
 * test. Tests then send press, drag, type and frame commands and check drawn GUI items, the alpha
 * of overlay pixels, files under App.DataDir and PlayerPrefs entries. InkAt turns a screen point
 * into a texture read, so marker and eraser strokes can be checked by coordinate.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class NotecardTests
{
    /// <summary>
    /// Opens the lungs view, presses NotecardBtn and lets two frames run before the caller's own
    /// commands.
    /// </summary>
    static void Draw()
    {
        App.Open("Respiratory", "1.1 The Lungs");
        App.Run("press NotecardBtn", "frames 2");
    }

    /// <summary>
    /// A property, so the overlay texture is fetched again through the "TS_Overlay" style on each
    /// use and reflects strokes drawn since the last read.
    /// </summary>
    static Texture2D Drawing => GameObject.Find("Telestrater").GetComponent<TelestraterManager>().telestraterSkin.GetStyle("TS_Overlay").normal.background;
    /// <summary>
    /// GUI y counts down from the top while GetPixel counts rows up from the bottom, so y is
    /// flipped against Screen.height. At a height of 768, InkAt(550, 300) reads row 468. Alpha is 1
    /// where ink lies and 0 where the overlay is clear.
    /// </summary>
    static float InkAt(float x, float y) => Drawing.GetPixel((int)x, (int)(Screen.height - y)).a;

    /// Saves the screen as a notecard and waits until its notice has faded.
    static void Save(string name, int frames = 50)
    {
        // Frames default to 50. A caller that wants to read the saved notice passes fewer, as the
        // indexing test does with 10.
        App.Run("press SaveBtn", "frames 2", "press Save to My Notecards", "type " + name, "frames " + frames);
    }

    [Fact]
    public void TheMarkerPaintsOutsideTheOffLimitZonesAndTheEraserClears()
    {
        Draw();
        var telestrater = GameObject.Find("Telestrater").GetComponent<TelestraterManager>();
        Assert.True(telestrater.telestraterIsActive() && telestrater.isUsingMarker());
        // A 100-pixel horizontal stroke along y 300, so its midpoint at x 550 must be fully inked.
        App.Run("drag 500 300 600 300");
        Assert.Equal(1f, InkAt(550, 300));
        // The DrawBG rect is an off-limits zone. A stroke dragged down inside it, 10 pixels in
        // from its left edge, must leave no ink at its middle.
        var box = App.Drawn("DrawBG").rect;
        App.Run($"drag {box.x + 10} {box.y + 5} {box.x + 10} {box.y + 40}");
        Assert.Equal(0f, InkAt(box.x + 10, box.y + 20));

        // The eraser covers x 500 to 540 of the earlier stroke, so 520 is cleared while 580 keeps
        // its ink.
        App.Run("press EraserBtn", "drag 500 300 540 300");
        Assert.Equal(0f, InkAt(520, 300));
        Assert.Equal(1f, InkAt(580, 300));
        // EraseAllBtn also clears the part of the stroke the eraser never touched.
        App.Run("press EraseAllBtn", "frames 1");
        Assert.Equal(0f, InkAt(580, 300));

        // After a fresh stroke, HomeBtn raises a "Close Notecard" prompt instead of leaving at
        // once. OK then closes the overlay.
        App.Run("drag 500 300 600 300", "press HomeBtn", "frames 1");
        Assert.NotNull(App.Drawn("Close Notecard"));
        App.Run("press OK", "frames 1");
        Assert.False(telestrater.telestraterIsActive());
        App.NoErrors();
    }

    [Fact]
    public void TheTextNotecardIsTypedMovedAndResized()
    {
        Draw();
        // This second press of NotecardBtn, after the one in Draw, brings up the text card whose
        // Textbox and body are found next.
        App.Run("press NotecardBtn", "frames 2");
        var title = App.Drawn("Textbox").rect;
        // Each field is opened for typing by two clicks in a row, as the body's "Double-tap here
        // to type." prompt says.
        App.Run($"click {title.x + 20} {title.y + 5}", $"click {title.x + 20} {title.y + 5}", "type Lung notes", "frames 1");
        Assert.NotNull(App.Drawn("Lung notes"));
        var body = App.Drawn("Double-tap here to type.").rect;
        App.Run($"click {body.x + 20} {body.y + 50}", $"click {body.x + 20} {body.y + 50}", "type The left lung is smaller.", "frames 1");
        Assert.NotNull(App.Drawn("The left lung is smaller."));

        // Dragging the body by (+100, -50) moves the whole card, so the title moves by the same
        // offset.
        App.Run($"drag {body.x + 20} {body.y + 50} {body.x + 120} {body.y}", "frames 1");
        Assert.Equal(new Vector2(title.x + 100, title.y - 50), new Vector2(App.Drawn("Lung notes").rect.x, App.Drawn("Lung notes").rect.y));
        var width = App.Drawn("The left lung is smaller.").rect.width;
        var card = App.Drawn("HeaderTab").rect;
        // A pinch centred on the card that spreads from 40 to 120 apart widens the body by the
        // 80-pixel difference.
        App.Run($"pinch {card.x + card.width / 2} {card.y + 100} 40 120", "frames 1");
        Assert.Equal(width + 80, App.Drawn("The left lung is smaller.").rect.width);
    }

    [Fact]
    public void SavedNotecardsAreWrittenIndexedAndAnnounced()
    {
        Draw();
        // Saving writes a full PNG and a "_thumb" PNG named after the card. It also indexes the
        // first card under the key ending in 0, as the system name, "$" and the card name.
        Save("My lungs", 10);
        Assert.True(File.Exists(Path.Combine(App.DataDir, "My lungs.png")));
        Assert.True(File.Exists(Path.Combine(App.DataDir, "My lungs_thumb.png")));
        Assert.Equal("Respiratory$My lungs", PlayerPrefs.GetString("_customNotecardsNumber0"));
        Assert.NotNull(App.Drawn("My lungs saved to My Notecards."));
        // The 2x2 size only starts the texture, because LoadImage resizes it to the PNG. The check
        // therefore reads the thumbnail's real size of 155 by 125.
        var png = new Texture2D(2, 2);
        png.LoadImage(File.ReadAllBytes(Path.Combine(App.DataDir, "My lungs_thumb.png")));
        Assert.Equal(new Vector2(155, 125), new Vector2(png.width, png.height));
    }

    [Fact]
    public void ExportWritesAScreenshotToThePicturesFolder()
    {
        Draw();
        App.Run("press SaveBtn", "frames 2", "press Export to Pictures", "frames 10");
        // One export must leave exactly one Screen_Shot_ file in the QuabeVoScreenshots folder.
        var shots = Directory.GetFiles(Path.Combine(App.DataDir, "QuabeVoScreenshots"), "Screen_Shot_*.png");
        Assert.Single(shots);
        Assert.NotNull(App.Drawn("Screenshot exported to Pictures folder."));
    }

    [Fact]
    public void MyNotecardsListsOpensRenamesAndDeletesCards()
    {
        Draw();
        Save("First");
        Save("Second");
        App.Run("press MyNotecardsBtn", "frames 1", "press OK", "frames 1", "press MyNotecardsBtn", "frames 2");
        Assert.NotNull(App.Drawn("First"));
        App.Run("press First", "frames 2");
        Assert.NotNull(App.Drawn("Notecard Viewer Mode"));
        // On a smaller, wider screen the card is fitted by its height.
        (Screen.width, Screen.height) = (800, 400);
        App.Run("frames 1");
        // At 800 by 400 the card keeps a 4:3 shape, so it is 400 high and 533.33 wide. It is
        // centred with (800 - 533.33) / 2 = 133.33 on each side. Comparing Rect strings avoids
        // exact float equality.
        Assert.Equal(new Rect(133.33333f, 0, 533.3333f, 400).ToString(), GUI.Drawn.Single(d => d.text == "<>").rect.ToString());
        (Screen.width, Screen.height) = (1024, 768);
        App.Run("frames 1");
        App.Run("press NotecardScreenNext", "frames 1");
        Assert.Equal("Second", App.Drawn("NotecardScreenInfo").text);
        // In edit mode, pressing a card renames it by typing and MinusButton deletes it.
        App.Run("press NotecardScreenCloseSmall", "frames 1", "press EditBtn", "frames 1");

        // A name already taken is numbered.
        App.Run("press Second", "type First", "frames 2");
        Assert.NotNull(App.Drawn("First 2"));
        App.Run("press MinusButton", "frames 2");
        Assert.Null(App.Drawn("First 2"));

        // After a restart only "First" is listed, so the deletion of the renamed "First 2" was
        // persisted.
        App.Restart();
        App.Run("press CourseReview", "frames 2", "press MyNotecardsBtn", "frames 2");
        Assert.Equal(new[] { "First" }, GUI.Drawn.Where(d => d.style == "QuickviewsThumb").Select(d => d.text));
        App.NoErrors();
    }

    [Fact]
    public void KeyQShootsTheViewsAndEverySelectQuizOnce()
    {
        App.Home();
        // Two q presses, 20 frames apart, are given 200 frames to finish. Across both presses,
        // only one log line may report saving a "_quiz" screenshot.
        App.Run("key q", "frames 20", "key q", "frames 200");
        Assert.True(File.Exists(Path.Combine(App.DataDir, "screenshots", "Brain.png")));
        Assert.True(File.Exists(Path.Combine(App.DataDir, "screenshots", "quizzes", "resp_select_quiz.png")));
        Assert.Single(App.Log.ToString().Split('\n'), l => l.Contains("Saving screenshot") && l.Contains("_quiz"));
    }
}

using System.Linq;
using UnityEngine;
using Xunit;

public class AppTests
{
    /// <summary>
    /// Goes from the home screen through the course index into node 2.1 of the circulatory chapter,
    /// which is a paid node, so its purchase screen shows after five frames.
    /// </summary>
    static void PurchaseScreen()
    {
        App.Home();
        App.Run("press CourseReview", "frames 2", "press Circulatory", "frames 1", "press 2.1 The Heart", "frames 5");
    }

    [Fact]
    public void BuyingFailsAndRestoringFindsNothingSoPaidSystemsStayLocked()
    {
        PurchaseScreen();
        Assert.NotNull(App.Drawn("BUY"));
        // The purchase fails in this run, so four frames after the click the failure message must
        // be drawn instead of the node.
        App.Run("click 512 712", "frames 4");
        Assert.NotNull(App.Drawn("Your purchase could not be completed."));
        // The click at 30,20 on the reopened purchase screen starts a restore, and with nothing to
        // restore the dialog's text begins "Cannot Restore Purchase".
        App.Run("press appCloseButton", "frames 1", "press 2.1 The Heart", "frames 5", "click 30 20", "frames 4");
        Assert.Contains(GUI.Drawn, d => d.text.StartsWith("Cannot Restore Purchase"));
        // Writing the purchase flag straight into PlayerPrefs must not unlock anything: the
        // controller still reports no purchase and the node stays locked.
        App.Run("press appCloseButton", "frames 1", "pref _allSystemsPurchased 1", "frames 1");
        Assert.Null(App.Drawn("appCloseButton"));
        Assert.False(GameObject.Find("FreeMan").GetComponent<FreemiumController>().isPurchased());
        Assert.NotNull(App.Drawn("LockedView"));
        // The click at 1001,23 on the locked node must lead back to the course topics.
        App.Run("press 2.1 The Heart", "frames 2", "click 1001 23", "frames 2");
        Assert.NotNull(App.Drawn("Course Topics"));
    }

    [Fact]
    public void WithoutBillingBuyingShowsTheBillingWindow()
    {
        // A static flag shared with later tests, so it is set back in finally even when an
        // assertion throws.
        Unibiller.billingAvailable = false;
        try
        {
            PurchaseScreen();
            App.Run("click 512 712", "frames 2");
            Assert.Contains(GUI.Drawn, d => d.text.StartsWith("To make a purchase, please close"));
        }
        finally { Unibiller.billingAvailable = true; }
    }

    [Fact]
    public void TheHomeScreenOpensItsBannerAndPages()
    {
        App.Home();
        // A press on one button released on another clicks neither.
        App.Run("drag 140 650 400 650");
        Assert.NotNull(App.Drawn("CourseReview"));
        // The banner's download fails in real time; the built-in banner takes its place.
        for (int i = 0; i < 500 && App.Drawn("<ad_home_sd>") == null; i++) { System.Threading.Thread.Sleep(10); Engine.Frame(); }
        App.Run("press <ad_home_sd>", "press ContactUs", "press AccessHelp");
        var log = App.Log.ToString();
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.muscle&hl=en", log);
        Assert.Contains("OpenURL http://go.vendor.example/anatomy-and-physiology-android-customer-page", log);
        Assert.Contains("OpenURL http://support.vendor.example/categories/20074600-Anatomy-Physiology-for-Android", log);
        var banner = App.Drawn("<ad_home_sd>").rect;
        // A click at 1000,110 must move the banner to the right of where it was.
        App.Run("click 1000 110", "frames 1");
        Assert.True(App.Drawn("<ad_home_sd>").rect.x > banner.x);

        // A download that doesn't answer is given up after three seconds.
        using var silent = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        silent.Start();
        WWW.proxy = "http://" + silent.LocalEndpoint;
        // Clearing the log makes the next assertion see only messages from the timed-out download.
        App.Log.GetStringBuilder().Clear();
        App.Run("press CourseReview", "frames 2", "press HomeBtn", "frames 70");
        Assert.Contains("TIME EXPIRED!", App.Log.ToString());
    }

    [Fact]
    public void EscapeAsksBeforeTheAppQuits()
    {
        App.Home();
        // The first escape only opens the dialog, and pressing a home button while the dialog is
        // open must leave the home screen as it was.
        App.Run("key escape", "frames 1");
        Assert.NotNull(App.Drawn("Do you want to close Anatomy & Physiology?"));
        App.Run("press CourseReview", "frames 1");
        Assert.NotNull(App.Drawn("CourseReview"));
        App.Run("press appCancelButton", "frames 1");
        Assert.Null(App.Drawn("appCloseButton"));
        // A second escape reopens the dialog, and only pressing its close button sets the quit
        // request.
        App.Run("key escape", "frames 1", "press appCloseButton");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void ThePageStartsAtLevelZeroAndCallsScriptsByName()
    {
        // App.Start does not run any frames, so the loader object still exists; one frame replaces
        // it with the dispatcher.
        App.Start();
        Assert.NotNull(GameObject.Find("Loader"));
        Engine.Frame();
        Assert.Null(GameObject.Find("Loader"));
        Assert.NotNull(GameObject.Find("Dispatcher"));
        App.Until(() => App.Drawn("CourseReview") != null);

        // A message to an object that does not exist is only logged, not thrown.
        App.Run("send Nobody~anything~x");
        Assert.Contains("DEBUG! Game Object: Nobody does not exist!", App.Log.ToString());
        App.Part("001380").renderer.enabled = false;
        App.Send("showObjectByID", "001380");
        Assert.True(App.Part("001380").renderer.enabled);
        // The argument carries two values separated by "|", and the seek time is read from the
        // first one.
        App.Run("send Body~seekTimeline~1.5|false");
        Assert.Equal(1.5f, App.Body<TimelineManagerFunctions>().seekTime);
        App.Run("frames 30");
        Assert.Contains("FPS: ", GameObject.Find("debugText").guiText.text);

        // prepareToDie removes the body and the camera, clears the GUI and tells the page it is
        // ready, all within three frames, and the scene command then runs on what is left.
        App.Run("send Body~prepareToDie~x", "frames 3");
        Assert.Contains("ExternalCall unityReadyToDie(placeholder)", App.Log.ToString());
        Assert.Null(GameObject.Find("Body"));
        Assert.Null(GameObject.Find("Main Camera"));
        Assert.Empty(GUI.Drawn);
        App.Run("scene");
    }
}

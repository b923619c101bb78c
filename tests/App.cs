using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Runs the app in the engine stand-in, as the player does, in a fresh data folder.
static class App
{
    public static StringWriter Log;
    public static string DataDir;

    public static void Start(string dataDir = null, int height = 768)
    {
        DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "anatomy-tests", Guid.NewGuid().ToString("N"));
        WWW.proxy = "http://127.0.0.1:9";
        Engine.Out = Log = new StringWriter();
        Scenes.Start(DataDir, 1024, height);
    }

    /// Starts the app and runs it until the first load has finished and the home screen shows.
    public static void Home(string dataDir = null, int height = 768)
    {
        Start(dataDir, height);
        Until(() => Drawn("CourseReview") != null);
    }

    /// Ends the run as the player does, saving PlayerPrefs, and starts again on the same data folder.
    public static void Restart()
    {
        Program.Frames(1);
        PlayerPrefs.Save();
        Home(DataDir);
    }

    public static void Until(Func<bool> done, int frames = 400)
    {
        for (int i = 0; i < frames && !done(); i++) Engine.Frame();
        Assert.True(done(), "not reached in " + frames + " frames:\n" + Log);
    }

    public static void Run(params string[] commands)
    {
        foreach (var c in commands) Program.Run(c);
    }

    /// From the home screen, through the course index, into a node of a system's chapter, and the
    /// given frames on (by default past the views' last keyframes).
    public static void Open(string system, string node, int frames = 60)
    {
        Home();
        Run("press CourseReview", "frames 2", "press " + system, "frames 2", "press " + node, "frames " + frames);
    }

    public static GameObject Part(string id) => (GameObject)Body<XMLFunctions>().gameobjectIDHash[id];
    /// The web page's call on Body with a part's instance ID.
    public static void Send(string method, string id) => Run("send Body~" + method + "~" + (id == "" ? "" : Part(id).transform.GetInstanceID().ToString()));
    public static ObjectInspectionCamera Camera => GameObject.Find("Main Camera").GetComponent<ObjectInspectionCamera>();
    /// The main camera's yaw, pitch and distance from the pivot, as a keyframe gives them.
    public static Vector3 View()
    {
        var t = Camera.transform;
        return new Vector3((float)System.Math.Round(t.eulerAngles.y, 1), (float)System.Math.Round(t.eulerAngles.x, 1), (float)System.Math.Round(Vector3.Distance(t.position, Camera.pivotPosition), 1));
    }
    public static bool Highlighted(string id) => Part(id).renderer.material.color == Body<SelectionFunctions>().emissiveHighlightColor;
    public static void NoErrors() => Assert.DoesNotContain("Exception:", Log.ToString());

    public static GUI.Control Drawn(string textOrStyle) =>
        GUI.Drawn.FirstOrDefault(d => d.text == textOrStyle || d.style == textOrStyle);

    public static T Body<T>() where T : Component => GameObject.Find("Body").GetComponent<T>();
}

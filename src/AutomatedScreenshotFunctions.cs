/*
 * Captures square PNG screenshots of the screen area between the menu bars, first for a list of
 * saved views and then for every quiz of type "select". Update starts a run on a key press, and
 * takeShots hides the joystick and wheel, fills the name prefixes and view list, and starts
 * shootViews. shootViews starts shootQuizzes once every view is written, and shootQuizzes clears
 * the shoot flag at the end. Each capture loads a timeline, waits for the camera to stop
 * animating, reads a centred square and writes it beside the application's data folder.
 * resizeScreenshot is a standalone bilinear downscaler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

[Serializable]
public class AutomatedScreenshotFunctions : MonoBehaviour {
    /// <summary>
    /// Update checks this together with shoot, and a run starts only when both allow it.
    /// </summary>
    private bool isEnabled = true;
    private guiMenu guiMenuReference;
    private ReferenceManager refMan;
    private TimelineManagerFunctions timelineManagerFunctionsReference;
    private CameraFunctions cameraFunctionsReference;
    /// <summary>
    /// Stays true from takeShots until shootQuizzes finishes, so Update cannot start an overlapping
    /// run.
    /// </summary>
    private bool shoot;
    /// <summary>
    /// shootViews casts each entry to List&lt;quickviewsObject&gt;; takeShots stores a single
    /// entry.
    /// </summary>
    private UnityScript.Lang.Array viewsArray;
    private List<Quiz> quizzesList;
    /// <summary>
    /// Path prefixes relative to the folder above Application.dataPath: index 0 is used for views,
    /// index 1 for quizzes.
    /// </summary>
    private UnityScript.Lang.Array namesArray;
    /// <summary>
    /// Collaborators are found by GameObject name ("RefMan", "Body") and by component name string,
    /// so these objects must exist in the scene when this component wakes.
    /// </summary>
    public virtual void Awake() {
        refMan = (ReferenceManager)GameObject.Find("RefMan").GetComponent("ReferenceManager");
        guiMenuReference = (guiMenu)GameObject.Find("Body").GetComponent("guiMenu");
        timelineManagerFunctionsReference = (TimelineManagerFunctions)GameObject.Find("Body").GetComponent("TimelineManagerFunctions");
        cameraFunctionsReference = (CameraFunctions)GameObject.Find("Body").GetComponent("CameraFunctions");
    }
    public virtual void takeShots() {
        // Hides the on-screen joystick and wheel so they do not appear in the captured images.
        refMan.main_VB().joystick.renderer.enabled = false;
        refMan.main_VB().wheel.guiTexture.enabled = false;
        namesArray = new string[]{"screenshots/", "screenshots/quizzes/"};
        // Only the view list stored under the "Nervous" key is shot.
        viewsArray = new object[]{guiMenuReference.viewsHash["Nervous"]};
        shoot = true;
        StartCoroutine(shootViews());
    }
    public virtual IEnumerator shootViews() {
        Debug.Log("Tamtam 1");
        string imagePath = string.Empty;
        string imageName = string.Empty;
        List<quickviewsObject> views = null;
        for (int j = 0; j < viewsArray.length; ++j) {
            views = (List<quickviewsObject>)viewsArray[j];
            imageName = (string)namesArray[0];
            Texture2D tex = null;
            byte[] bytes = null;
            string path = null;
            FileStream fs = null;
            BinaryWriter w = null;
            foreach (quickviewsObject view in views) {
                // Views whose shortName contains "#" are skipped and produce no file.
                if (view.shortName.Contains("#")) {
                    continue;
                }
                yield return new WaitForEndOfFrame();
                timelineManagerFunctionsReference.initialized = false;
                // The stored _load_content value changes only when the view's gender differs from
                // the current body: 22 for a non-male view when the body is not "female", 23 for a
                // male view when the body is not "male".
                if (!view.isMale && refMan.main_VB().gender != "female") {
                    PlayerPrefs.SetInt("_load_content", 22);
                } else if (view.isMale && refMan.main_VB().gender != "male") {
                    PlayerPrefs.SetInt("_load_content", 23);
                }
                // The timeline coroutine runs independently and is not awaited; the fixed
                // two-second wait and the animating poll below give it time to move the camera.
                StartCoroutine(refMan.timelineManager().initTimeline(view.timeline));
                // For example, shortName "abc" gives "screenshots/abc.png".
                imagePath = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(imageName, view.shortName), ".png");
                yield return new WaitForSeconds(2);
                // Polls once per second with no timeout, so a camera that never stops animating
                // stalls the run here.
                if (cameraFunctionsReference.animating) {
                    while (cameraFunctionsReference.animating) {
                        yield return new WaitForSeconds(1);
                    }
                }
                // Waiting for the end of the frame means the fully rendered frame with the new
                // camera position is what gets read.
                yield return new WaitForEndOfFrame();
                // Worked example: a 1024x768 screen with a 60 px top bar, a 40 px bottom bar and a
                // 200 px side gives size 768-60-40-4=664, xPos 200+(1024-664-200)/2=280 and yPos
                // 40+(768-664-60-40)/2=42.
                float size = Screen.height - guiMenuReference.getTopBarHeight() - guiMenuReference.getBottomBarHeight() - 4;
                float xPos = guiMenuReference.getSideWidth() + ((Screen.width - size - guiMenuReference.getSideWidth()) / 2);
                float yPos = guiMenuReference.getBottomBarHeight() + ((Screen.height - size - guiMenuReference.getTopBarHeight() - guiMenuReference.getBottomBarHeight()) / 2);
                tex = new Texture2D(((int)(size)), ((int)(size)), TextureFormat.RGB24, false);
                // ReadPixels measures from the bottom-left corner, which is why yPos starts from
                // the bottom bar height.
                tex.ReadPixels(new Rect(xPos, yPos, size, size), 0, 0);
                yield return null;
                bytes = tex.EncodeToPNG();
                Destroy(tex);
                // The file is written to the folder above Application.dataPath; FileMode.Create
                // replaces any existing file with the same name.
                path = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Application.dataPath, "/../"), imagePath);
                Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("Saving screenshot: ", path));
                fs = new FileStream(path, FileMode.Create);
                w = new BinaryWriter(fs);
                w.Write(bytes);
                w.Close();
                fs.Close();
            }
        }
        // Quizzes are shot only after the loop over all views has ended.
        StartCoroutine(shootQuizzes());
    }
    /// <summary>
    /// Downscales tex to width x height by bilinear interpolation, one SetPixel per output pixel,
    /// then calls Apply once; alpha in the result is always 1.
    /// </summary>
    public virtual Texture2D resizeScreenshot(Texture2D tex, int width, int height) {
        Debug.Log("Resizing screenshot");
        Texture2D resized = new Texture2D(width, height);
        float xFrac = 0;
        float yFrac = 0;
        float xFracNeg = 0;
        float yFracNeg = 0;
        int x1 = 0;
        int x2 = 0;
        int y1 = 0;
        int y2 = 0;
        Color p101Color = new Color();
        Color p201Color = new Color();
        Color p102Color = new Color();
        Color p200Color = new Color();
        Color underSideBlendColor = new Color();
        Color overSideBlendColor = new Color();
        float finalBlendBlue = 0;
        float finalBlendGreen = 0;
        float finalBlendRed = 0;
        float xBridgePoint = (float)tex.width / width;
        float yBridgePoint = (float)tex.height / height;
        bool cropPixels = false;
        for (int i = 0; i < width; ++i) {
            for (int j = 0; j < height; ++j) {
                // Unless cropPixels is set, the outermost row and column on each side are painted
                // black, and when the target width is 144 the border is two pixels deep.
                if (i == 0 || i == width - 1 || j == 0 || j == height - 1 || width == 144 && (i == 1 || i == width - 2 || j == 1 || j == height - 2)) {
                    if (!cropPixels) {
                        resized.SetPixel(i, j, new Color(0, 0, 0));
                        continue;
                    }
                }
                // Example: a 664 px source scaled to 144 gives a step of about 4.611, so i=10 maps
                // to 46.11, giving x1=46, x2=47 and xFrac about 0.11.
                x1 = (int)(Mathf.Floor(i * xBridgePoint));
                y1 = (int)(Mathf.Floor(j * yBridgePoint));
                x2 = x1 + 1;
                // At the last source column or row the second sample falls back to the first, so
                // GetPixel never goes past the edge.
                if (x2 >= tex.width) {
                    x2 = x1;
                }
                y2 = y1 + 1;
                if (y2 >= tex.height) {
                    y2 = y1;
                }
                xFrac = i * xBridgePoint - x1;
                yFrac = j * yBridgePoint - y1;
                xFracNeg = 1 - xFrac;
                yFracNeg = 1 - yFrac;
                p101Color = tex.GetPixel(x1, y1);
                p201Color = tex.GetPixel(x2, y1);
                p102Color = tex.GetPixel(x1, y2);
                p200Color = tex.GetPixel(x2, y2);
                // Each channel is blended horizontally along the upper and lower sample rows, then
                // those two results are blended vertically; with xFrac 0.11 the left samples weigh
                // 0.89.
                overSideBlendColor.b = (xFracNeg * p101Color.b + xFrac * p201Color.b);
                underSideBlendColor.b = (xFracNeg * p102Color.b + xFrac * p200Color.b);
                finalBlendBlue = yFracNeg * overSideBlendColor.b + yFrac * underSideBlendColor.b;
                overSideBlendColor.g = (xFracNeg * p101Color.g + xFrac * p201Color.g);
                underSideBlendColor.g = (xFracNeg * p102Color.g + xFrac * p200Color.g);
                finalBlendGreen = yFracNeg * overSideBlendColor.g + yFrac * underSideBlendColor.g;
                overSideBlendColor.r = (xFracNeg * p101Color.r + xFrac * p201Color.r);
                underSideBlendColor.r = (xFracNeg * p102Color.r + xFrac * p200Color.r);
                finalBlendRed = yFracNeg * overSideBlendColor.r + yFrac * underSideBlendColor.r;
                resized.SetPixel(i, j, new Color(finalBlendRed, finalBlendGreen, finalBlendBlue));
            }
        }
        resized.Apply();
        return resized;
    }
    /// <summary>
    /// Walks every chapter and quiz and captures only quizzes of type "select". namesArray must be
    /// filled first, which takeShots takes care of.
    /// </summary>
    public virtual IEnumerator shootQuizzes() {
        Debug.Log("Tamtam 2");
        string imagePath = string.Empty;
        string imageName = string.Empty;
        List<QuizChapter> chapters = refMan.quizManager().chapters;
        foreach (QuizChapter chapter in chapters) {
            foreach (Quiz quiz in chapter.quizzes) {
                if (quiz.type == "select") {
                    // Uses the quiz prefix from namesArray, so a quiz named "abc" is written as
                    // "screenshots/quizzes/abc_quiz.png".
                    imageName = (string)namesArray[1];
                    Texture2D tex = null;
                    byte[] bytes = null;
                    string path = null;
                    FileStream fs = null;
                    BinaryWriter w = null;
                    yield return new WaitForEndOfFrame();
                    timelineManagerFunctionsReference.initialized = false;
                    // Uses the same gender rule and _load_content values as the view loop.
                    if (!quiz.isMale && refMan.main_VB().gender != "female") {
                        PlayerPrefs.SetInt("_load_content", 22);
                    } else if (quiz.isMale && refMan.main_VB().gender != "male") {
                        PlayerPrefs.SetInt("_load_content", 23);
                    }
                    // The quiz timeline is started the same way as for views, so it is not awaited
                    // and the waits below give it time to run.
                    StartCoroutine(refMan.timelineManager().initTimeline(quiz.timelineString));
                    imagePath = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(imageName, quiz.shortName), "_quiz.png");
                    yield return new WaitForSeconds(2);
                    if (cameraFunctionsReference.animating) {
                        while (cameraFunctionsReference.animating) {
                            yield return new WaitForSeconds(1);
                        }
                    }
                    yield return new WaitForEndOfFrame();
                    // Uses the same capture square and bottom-left ReadPixels origin as the view
                    // loop.
                    float size = Screen.height - guiMenuReference.getTopBarHeight() - guiMenuReference.getBottomBarHeight() - 4;
                    float xPos = guiMenuReference.getSideWidth() + ((Screen.width - size - guiMenuReference.getSideWidth()) / 2);
                    float yPos = guiMenuReference.getBottomBarHeight() + ((Screen.height - size - guiMenuReference.getTopBarHeight() - guiMenuReference.getBottomBarHeight()) / 2);
                    tex = new Texture2D(((int)(size)), ((int)(size)), TextureFormat.RGB24, false);
                    tex.ReadPixels(new Rect(xPos, yPos, size, size), 0, 0);
                    yield return null;
                    bytes = tex.EncodeToPNG();
                    Destroy(tex);
                    path = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Application.dataPath, "/../"), imagePath);
                    Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("Saving screenshot: ", path));
                    fs = new FileStream(path, FileMode.Create);
                    w = new BinaryWriter(fs);
                    w.Write(bytes);
                    w.Close();
                    fs.Close();
                }
            }
        }
        // Reached only after every chapter has been walked; clearing shoot lets the next press in
        // Update start another run.
        shoot = false;
    }
    public virtual void Update() {
        // Pressing q starts a full run. A press while a run is active is ignored.
        if (isEnabled && !shoot && Input.GetKeyDown("q")) {
            takeShots();
        }
    }
}

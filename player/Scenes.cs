// The engine's part of the app: what the scene files would hold. It builds each level's objects
// with their components and inspector values, and a small placeholder model where a level holds
// the anatomy: systems and parts named "Name#tag~ID", each part with a blank material.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// The names run "chapter1a", "chapter1b" through "chapter11b", 22 in all and in that order.
    /// </summary>
    public static readonly string[] Chapters = Enumerable.Range(1, 11).SelectMany(n => new[] { "chapter" + n + "a", "chapter" + n + "b" }).ToArray();
    /// <summary>
    /// ExtraScenes and ExtraRoots are paired by index: scene i gets the root named ExtraRoots[i].
    /// Both arrays must keep the same length and order.
    /// </summary>
    public static readonly string[] ExtraScenes = { "animal_cell", "auditory_apparatus", "bone", "ear", "eye", "femur", "osteoporosis", "skin", "tongue", "tongue_surface", "vasculature" };
    static readonly string[] ExtraRoots = { "Animal Cell#~300824", "Auditory Apparatus#~300819", "Bone#~400755", "Ear#~300818", "Eye#~300820", "Femur Cross Section#~200755", "Healthy and Osteoporotic Bone#~300755", "Skin Cross Section#~300821", "Tongue#~300822", "Tongue Cross Section#~300823", "Microscopic Vasculature#~200000" };

    /// The full-body model, one object a line, children indented by a space.
    public const string FullBody = @"
Respiratory System#dummy~000002
 Trachea#~001380
 Lung, L#dummy~001403
 Lung, R#dummy~001396
 Oropharynx* (see also: respiratory system)#~001255
 Laryngopharynx* (see also: respiratory system)#~001250
Circulatory (Cardiovascular) System#dummy~000001
 Heart#~000650
  Left ventricle#front surface~000703
  Right ventricle#front surface~000701
 Aorta#~000010
Digestive System#dummy~001200
 Stomach#~001260
 Liver, right lobe#dummyDigestive~001339
 Oropharynx* (see also: digestive system)#~001376
 Laryngopharynx* (see also: digestive system)#~001377
Muscular System#dummy~100000
 Deltoid, L#dummy~100083
 Biceps brachii, short head, L#~100053
 Biceps brachii, long head, L#~100051
Skeletal System#dummy~001000
 Frontal#dummy~001096
  ^Frontal, outer table#~001097
  ^Frontal, inner table#~001098
 Mandible#dummy~001088
 Femur, L#~001010
Urinary System#dummy~001550
 Kidney, L#~001560
 Bladder#Female Dummy~001568
 Bladder#Male Dummy~300082
Nervous System#dummy~002100
 Cerebrum, L#dummy~002124
 Cerebellum, left side#dummy~002191";

    /// A chapter scene: its animated model and the camera rail that drives the view.
    public const string Chapter = @"
Chapter model#dummy~900000
 Airflow#~900001
 Blood flow#~900002";

    /// Sets the screen and the app's folders and registers the levels in build order: the web
    /// page's first scene, the viewer, the full body, the chapter scenes, then the rest.
    public static void Register(string dataDir, int width = 1024, int height = 768)
    {
        Engine.Reset();
        // The screen size is set before any level is built, because Viewer uses Screen.height to
        // place the disc.
        Screen.width = width;
        Screen.height = height;
        Application.persistentDataPath = dataDir;
        Application.dataPath = Path.Combine(dataDir, "Data");
        // CreateDirectory also makes the missing parent folders, and it does nothing if the folder
        // already exists.
        Directory.CreateDirectory(Path.Combine(dataDir, "screenshots", "quizzes"));
        // The first level registered holds only the Dispatcher and the Loader. Start loads it by
        // index 0.
        Engine.RegisterLevel("loadFirstScene", () =>
        {
            Add(new GameObject("Dispatcher"), typeof(DispatchFunctions));
            Add(new GameObject("Loader"), typeof(loadFirstScene));
        });
        Engine.RegisterLevel("viewer", Viewer);
        Engine.RegisterLevel("full_body", () => Model(FullBody, null));
        // Every chapter level builds the same Chapter model, with an animation length of 10.
        foreach (var chapter in Chapters) Engine.RegisterLevel(chapter, () => Model(Chapter, 10));
        // The no_tangents variant builds exactly the same model as full_body.
        Engine.RegisterLevel("full_body_no_tangents", () => Model(FullBody, null));
        Engine.RegisterLevel("levelswap", () => { });
        for (int i = 0; i < ExtraScenes.Length; i++)
        {
            // root is copied into a fresh local on each pass, so each lambda keeps its own root.
            // Capturing i would share one variable across the whole loop.
            string root = ExtraRoots[i];
            // For "Bone#~400755", the root is named "Bone#~400755", and its single part is "Bone
            // part#~4007551". As a one-line tree, that part is a leaf and gets a renderer.
            Action extra = () => Parts(new GameObject(root).transform, root.Split('#')[0] + " part#~" + root.Split('~')[1] + "1");
            Engine.RegisterLevel(ExtraScenes[i], extra);
            // The no_tangents scene reuses the same builder, so both scenes build identical
            // objects.
            Engine.RegisterLevel(ExtraScenes[i] + "_no_tangents", extra);
        }
    }

    /// Starts the app as the web page does, at its first level.
    public static void Start(string dataDir, int width = 1024, int height = 768)
    {
        Register(dataDir, width, height);
        // Index 0 is loadFirstScene, the first level registered above.
        Engine.LoadFirstLevel(0);
    }

    static GameObject Add(GameObject obj, params Type[] components)
    {
        // Components are added in the order given, and the object is returned so calls can be
        // chained.
        foreach (var t in components) obj.AddComponent(t);
        return obj;
    }

    static void Viewer()
    {
        Add(new GameObject("RefMan"), typeof(ReferenceManager));
        // The viewer scripts find each other with GetComponent on their own object, so they all
        // must stay on this single Body object.
        var body = Add(new GameObject("Body"), typeof(Main_VB), typeof(XMLFunctions), typeof(VisibilityFunctions), typeof(LabelFunctions),
            typeof(CameraFunctions), typeof(UtilityFunctions), typeof(TimelineManagerFunctions), typeof(CannedAnimationFunctions),
            typeof(LoadingFunctions), typeof(GUIFunctions), typeof(SelectionFunctions), typeof(SearchFunctions), typeof(guiMenu),
            typeof(NotecardSaver), typeof(ExternalAssetFunctions), typeof(mobileControlFunctions), typeof(KeyboardMouseFunctions),
            typeof(MenuSwipeController), typeof(PronunciationManager), typeof(VersionChecker), typeof(MovieImageAssetFunctions),
            typeof(orientationFunctions));
        // Other scripts look this camera up with GameObject.Find("Main Camera") to reach
        // ObjectInspectionCamera, so its name must stay.
        var mainCamera = Add(new GameObject("Main Camera"), typeof(Camera), typeof(Light), typeof(AudioSource),
            typeof(ObjectInspectionCamera), typeof(CameraManager), typeof(AutomatedScreenshotFunctions));
        var guiCamera = Add(new GameObject("GUI Camera"), typeof(Camera));
        var autoCamera = Add(new GameObject("AutoCamera"), typeof(Camera), typeof(Light));
        // The auto camera starts off. It is handed to CameraManager at the end of this method.
        autoCamera.camera.enabled = false;
        Add(new GameObject("systemLoadBarFill"), typeof(GUITexture), typeof(systemLoadingBar));
        Add(new GameObject("QuizMan"), typeof(QuizManager));
        Add(new GameObject("FreeMan"), typeof(FreemiumController)).GetComponent<FreemiumController>().IAPName = "com.example.anatomy.allsystems";
        Add(new GameObject("Telestrater"), typeof(TelestraterManager));
        // Anatomy starts empty. The "scene" command prints whatever sits under it.
        new GameObject("Anatomy");
        Add(new GameObject("Reflected light"), typeof(Light));
        Add(new GameObject("Key light"), typeof(Light));
        new GameObject("Saved Views");
        Add(new GameObject("debugText"), typeof(GUIText), typeof(FPSCounter));
        var gui = new GameObject("GUI");
        var joystick = Add(new GameObject("Joystick"), typeof(Renderer), typeof(Collider));
        joystick.renderer.material = new Material(Shader.Find("Diffuse")) { name = "Joystick" };
        joystick.renderer.enabled = false;
        var wheel = Add(new GameObject("Disc"), typeof(GUITexture), typeof(Collider));
        wheel.guiTexture.enabled = false;
        // The joystick and the disc both hang under the GUI object.
        joystick.transform.parent = wheel.transform.parent = gui.transform;
        wheel.transform.localScale = Vector3.one * 0.5f;
        // The disc goes at screen point (345, height - 300), 5 units from the GUI camera. At a
        // height of 768, that is screen y 468.
        wheel.transform.position = guiCamera.camera.ScreenToWorldPoint(new Vector3(345, Screen.height - 300, 5));

        // The view starts on the female model: the default layer and the female one (11).
        foreach (var light in new[] { mainCamera, GameObject.Find("Reflected light"), GameObject.Find("Key light") }) light.light.cullingMask = 2049;
        // The chained assignment gives the camera and guiMenu's lastCullingMask the same mask.
        mainCamera.camera.cullingMask = body.GetComponent<guiMenu>().lastCullingMask = 2049;
        var main = body.GetComponent<Main_VB>();
        // Other scripts reach these objects through Main_VB, for example mainCamera for labels and
        // for picking.
        main.mainCamera = mainCamera;
        main.GUICamera = guiCamera;
        main.joystick = joystick;
        main.wheel = wheel;
        mainCamera.GetComponent<CameraManager>().autoCam = autoCamera.camera;
    }

    /// The level's model: "component" holding the parts, with its animations when it has a length.
    static void Model(string parts, float? animationLength)
    {
        var component = new GameObject("component");
        Parts(component.transform, parts);
        // Levels built with a null length, such as full_body, get no rail and no animation.
        if (animationLength == null) return;
        var rail = new GameObject("cameraRail");
        rail.transform.parent = component.transform;
        // The component and its rail each get an Animation with a "Take 001" clip of the given
        // length.
        foreach (var obj in new[] { component, rail })
            Add(obj, typeof(Animation)).animation.AddClip("Take 001", animationLength.Value);
    }

    static void Parts(Transform root, string tree)
    {
        // parents[d] holds the most recent object at depth d. parents[0] is the root, so depth-0
        // lines hang under it.
        var parents = new System.Collections.Generic.List<Transform> { root };
        // Blank lines are dropped, including the empty first line that the verbatim strings begin
        // with.
        var lines = tree.Split('\n').Where(l => l.Trim() != "").ToArray();
        for (int i = 0; i < lines.Length; i++)
        {
            // The depth is the number of leading spaces, and the object is parented to the last
            // object one level up.
            int depth = lines[i].Length - lines[i].TrimStart(' ').Length;
            var obj = new GameObject(lines[i].Trim());
            obj.transform.parent = parents[depth];
            // Objects are laid on a grid seven wide by line index, using integer division: i 0
            // goes to (-3,3,0) and i 8 goes to (-2,2,0).
            obj.transform.localPosition = new Vector3(i % 7 - 3, 3 - i / 7, 0);
            // The list grows by one slot when a line first reaches a new depth, so parents[depth +
            // 1] exists.
            if (parents.Count <= depth + 1) parents.Add(null);
            parents[depth + 1] = obj.transform;
            // A line followed by a deeper line is a group and gets no renderer. In FullBody,
            // "Heart" is a group, while "Trachea" is a leaf and gets a white Diffuse material
            // named after it.
            bool group = i + 1 < lines.Length && lines[i + 1].Length - lines[i + 1].TrimStart(' ').Length > depth;
            if (group) continue;
            Add(obj, typeof(Renderer)).renderer.material = new Material(Shader.Find("Diffuse")) { name = obj.name, color = new Color(1, 1, 1) };
        }
    }
}

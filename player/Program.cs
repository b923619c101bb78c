// The start: runs the app in the engine stand-in and feeds it a script of input, one command a
// line, from the file named on the command line or from standard input. See README.md.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        // The arguments are read left to right: "--size" and "--data" each take the next argument
        // as their value, and any other argument names the script file. When several file names
        // are given, the last one wins.
        string file = null, dataDir = Path.Combine(Environment.CurrentDirectory, "player-data");
        int width = 1024, height = 768;
        for (int i = 0; i < args.Length; i++)
        {
            // "--size 800x600" splits on 'x' into "800" and "600", which gives a width of 800 and
            // a height of 600. int.Parse throws if either part is not a whole number.
            if (args[i] == "--size") { var wh = args[++i].Split('x'); width = int.Parse(wh[0]); height = int.Parse(wh[1]); }
            else if (args[i] == "--data") dataDir = args[++i];
            else file = args[i];
        }
        // The app is started and its first level loaded before the first script line runs, so
        // every command acts on a running app.
        Scenes.Start(dataDir, width, height);
        // With no file argument, the script comes from standard input, so it can be piped in.
        var input = file == null ? Console.In : new StreamReader(file);
        string line;
        // Reading stops at the end of the input or as soon as the app asks to quit. Any lines
        // after a quit are left unread.
        while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
        {
            line = line.Trim();
            // Trimming comes first, so indented blank lines and indented '#' comment lines are
            // skipped too.
            if (line == "" || line.StartsWith("#")) continue;
            // Each command is echoed with a "> " prefix, so the output shows which lines each
            // command produced.
            Console.WriteLine("> " + line);
            Run(line);
        }
        // Preferences are saved once, after the whole script, so values set by "pref" or by the
        // app during the run are written together.
        PlayerPrefs.Save();
        return 0;
    }

    public static void Frames(int n)
    {
        // Frames stop early if the app asks to quit. An n of zero or less runs no frames.
        for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Frame();
    }

    /// A press and release at a point in GUI coordinates (origin top left).
    public static void Click(float x, float y)
    {
        // Input takes screen coordinates with the origin at the bottom left, so the GUI y is
        // flipped: at a height of 768, a click at y 100 puts the mouse at y 668.
        Input.MoveMouse(x, Screen.height - y);
        Input.SetButton(0, true);
        // A frame after the press and another after the release let scripts see the button go down
        // and come up in separate frames.
        Frames(1);
        Input.SetButton(0, false);
        Frames(1);
    }

    /// One frame of two fingers on the screen, spread across X Y (GUI coordinates).
    static void Touches(float x, float y, float apart, TouchPhase phase, float moved = 0)
    {
        // Finger 0 sits apart/2 left of x and finger 1 apart/2 right of it, at the flipped y. For
        // x 500 and apart 40 they are at 480 and 520. deltaPosition moves them by "moved" in
        // opposite directions.
        var touches = new[] { -1, 1 }.Select(side => new Touch
        {
            fingerId = side < 0 ? 0 : 1, phase = phase,
            position = new Vector2(x + side * apart / 2, Screen.height - y), deltaPosition = new Vector2(side * moved, 0)
        }).ToArray();
        Input.touches = touches;
        // touches[0].position is already in screen coordinates, so the mouse follows the first
        // finger without a second flip.
        Input.MoveMouse(touches[0].position.x, touches[0].position.y);
        Frames(1);
    }

    public static void Run(string line)
    {
        int space = line.IndexOf(' ');
        // The command is everything before the first space, and the argument is the rest, spaces
        // included.
        string cmd = space < 0 ? line : line.Substring(0, space), arg = space < 0 ? "" : line.Substring(space + 1);
        // Every word of the argument becomes a number, and a word that doesn't parse becomes 0.
        // The cases below index numbers directly, so each command needs its full count of values.
        var numbers = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(a => float.TryParse(a, out var f) ? f : 0).ToArray();
        switch (cmd)
        {
            case "frames": Frames((int)numbers[0]); break;
            case "click": Click(numbers[0], numbers[1]); break;
            case "press":
                // A matching control must be enabled, must not be a texture, must have a visible
                // area, and must have text or a style equal to the whole argument. When several
                // match, the last one drawn is used.
                var c = GUI.Drawn.LastOrDefault(d => d.enabled && d.kind != "Texture" && d.visible.width > 0 && d.visible.height > 0 && (d.text == arg || d.style == arg));
                if (c == null) Console.WriteLine("no control named " + arg);
                else Click(c.visible.x + c.visible.width / 2, c.visible.y + c.visible.height / 2);
                break;
            case "drag":
                // From X1 Y1 to X2 Y2 over N frames, with the left button (or the right: "drag ... right").
                int button = arg.EndsWith("right") ? 1 : 0, steps = numbers.Length > 4 ? Math.Max(1, (int)numbers[4]) : 5;
                Input.MoveMouse(numbers[0], Screen.height - numbers[1]);
                Input.SetButton(button, true);
                Frames(1);
                for (int i = 1; i <= steps; i++)
                {
                    // Step i puts the mouse at fraction i/steps of the way. From (0,0) to (100,50)
                    // over 5 steps, the first move goes to (20,10) and the last lands exactly on
                    // (100,50).
                    Input.MoveMouse(numbers[0] + (numbers[2] - numbers[0]) * i / steps, Screen.height - (numbers[1] + (numbers[3] - numbers[1]) * i / steps));
                    Frames(1);
                }
                // The release comes after the final move, so the drop happens at the end point.
                Input.SetButton(button, false);
                Frames(1);
                break;
            case "tap2":
                // This is a two-finger tap 40 apart: Began in one frame and Ended in the next,
                // with no movement.
                Touches(numbers[0], numbers[1], 40, TouchPhase.Began);
                Touches(numbers[0], numbers[1], 40, TouchPhase.Ended);
                break;
            case "pinch":
                // Two fingers at X Y, from D1 apart to D2 apart over N frames.
                int n = numbers.Length > 4 ? Math.Max(1, (int)numbers[4]) : 5;
                Touches(numbers[0], numbers[1], numbers[2], TouchPhase.Began);
                // Each frame sets the gap to its interpolated value, and each finger reports half
                // the per-frame change in gap as its delta. For D1 40, D2 140 and N 5, the gaps
                // are 60, 80, 100, 120, 140, and each finger moves 10 per frame.
                for (int i = 1; i <= n; i++) Touches(numbers[0], numbers[1], numbers[2] + (numbers[3] - numbers[2]) * i / n, TouchPhase.Moved, (numbers[3] - numbers[2]) / n / 2);
                Touches(numbers[0], numbers[1], numbers[3], TouchPhase.Ended);
                break;
            case "wheel":
                Input.Scroll(numbers[0]);
                Frames(1);
                break;
            case "pref":
                // The host app's command channel writes the content to load and nothing else.
                var kv = arg.Split(' ', 2);
                // Splitting into at most two pieces keeps a value with spaces whole, and
                // int.TryParse then rejects it. Any key other than _load_content, or a missing or
                // non-integer value, writes nothing.
                if (kv[0] != "_load_content" || kv.Length < 2 || !int.TryParse(kv[1], out var value)) Console.WriteLine("the host app writes only _load_content N");
                else PlayerPrefs.SetInt(kv[0], value);
                break;
            case "type":
                // Typing needs an open, active keyboard. The text then gets one frame to be read.
                if (TouchScreenKeyboard.current == null || !TouchScreenKeyboard.current.active) Console.WriteLine("no keyboard is open");
                else { TouchScreenKeyboard.current.Type(arg); Frames(1); }
                break;
            case "key":
                // The key is pressed and released in separate frames, as in Click.
                var key = Input.Key(arg);
                Input.SetKey(key, true);
                Frames(1);
                Input.SetKey(key, false);
                Frames(1);
                break;
            case "send":
                // The whole argument, spaces included, reaches the "dispatch" method as a single
                // string.
                GameObject.Find("Dispatcher").SendMessage("dispatch", arg);
                Frames(1);
                break;
            case "screen":
                // The dump lists every GUI control drawn, then each object's enabled GUIText with
                // non-empty text and each enabled GUITexture. Newlines in the text are escaped so
                // each entry stays on one line.
                foreach (var d in GUI.Drawn) Console.WriteLine(d);
                foreach (var g in Engine.Objects)
                {
                    if (g.guiText != null && g.guiText.enabled && g.guiText.text != "") Console.WriteLine("GUIText " + g.name + " \"" + g.guiText.text.Replace("\n", "\\n") + "\"");
                    if (g.guiTexture != null && g.guiTexture.enabled) Console.WriteLine("GUITexture " + g.name);
                }
                break;
            case "scene":
                var cam = GameObject.Find("Main Camera");
                if (cam == null) Console.WriteLine("no main camera");
                else Console.WriteLine("camera position " + cam.transform.position + " rotation " + cam.transform.eulerAngles + " cullingMask " + cam.camera.cullingMask);
                var anatomy = GameObject.Find("Anatomy");
                // Only the children of Anatomy and their descendants are printed, starting at
                // depth 0; Anatomy itself is not.
                if (anatomy != null) foreach (Transform t in anatomy.transform) Print(t, 0);
                break;
            default: Console.WriteLine("unknown command " + cmd); break;
        }
    }

    static void Print(Transform t, int depth)
    {
        var r = t.renderer;
        // Each line shows the name, the instance ID and the layer when it isn't 0. If there is a
        // renderer, it adds on or off, the material colour and the shader name, which is empty
        // when the material has no shader.
        Console.WriteLine(new string(' ', depth * 2) + t.name + " [" + t.GetInstanceID() + "]" + (t.gameObject.layer != 0 ? " layer " + t.gameObject.layer : "") +
            (r == null ? "" : (r.enabled ? " on " : " off ") + r.material.color + " " + r.material.shader?.name));
        // The recursion is depth first, with children indented two spaces per level.
        foreach (Transform child in t) Print(child, depth + 1);
    }
}

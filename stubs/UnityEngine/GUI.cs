// Stand-in for the Unity engine (UnityEngine.dll): immediate-mode GUI. Every control drawn in a
// frame is recorded for the start to print; a button or toggle is clicked when the mouse's press
// and its release both fall inside it and inside every group, scroll view and window around it.
// Windows run after the scripts' OnGUI but lie above them: a press inside a window shown in the
// frame before goes to windows only; while a modal window shows, only modal windows take it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GUIContent
    {
        public string text = "";
        public Texture image;
        public GUIContent(string text) { this.text = text ?? ""; }
        public GUIContent(Texture image) { this.image = image; }
    }

    public class GUIStyleState
    {
        public Texture2D background;
    }

    /// Plain text metrics: 7 pixels a character, 16 a line.
    public class GUIStyle
    {
        public string name = "";
        public GUIStyleState normal = new GUIStyleState();
        public static implicit operator GUIStyle(string name) => GUI.skin.GetStyle(name);
        public Vector2 CalcSize(GUIContent c)
        {
            if (c.image != null) return new Vector2(c.image.width, c.image.height);
            var lines = c.text.Split('\n');
            return new Vector2(lines.Max(l => l.Length) * 7, lines.Length * 16);
        }
        public float CalcHeight(GUIContent c, float width)
        {
            int lines = 0;
            foreach (var para in c.text.Split('\n'))
            {
                float len = 0;
                lines++;
                foreach (var w in para.Split(' '))
                {
                    if (len > 0 && len + 7 + w.Length * 7 > width) { lines++; len = w.Length * 7; }
                    else len += (len > 0 ? 7 : 0) + w.Length * 7;
                }
            }
            return lines * 16;
        }
    }

    public class GUISkin : Object
    {
        readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();
        public GUIStyle GetStyle(string styleName)
        {
            if (!styles.TryGetValue(styleName, out var s)) styles[styleName] = s = new GUIStyle { name = styleName };
            return s;
        }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        /// One control as drawn: its kind, place on the screen, text and style.
        public class Control
        {
            public string kind, text, style;
            public Rect rect, visible;
            public bool enabled;
            public override string ToString() => kind + " [" + rect + "] \"" + text.Replace("\n", "\\n") + "\"" + (style == "" ? "" : " style=" + style) + (enabled ? "" : " (disabled)");
        }

        static readonly GUISkin defaultSkin = new GUISkin { name = "default" };
        static GUISkin current;
        public static GUISkin skin { get => current ?? defaultSkin; set => current = value; }
        public static bool enabled = true;
        public static Color color = Color.white;

        /// What the last frame drew.
        public static List<Control> Drawn { get; private set; } = new List<Control>();
        static List<Control> drawing = new List<Control>();
        static Vector2 offset;
        static Rect clip;
        static readonly Stack<(Vector2, Rect)> stack = new Stack<(Vector2, Rect)>();
        static Vector2? click, press;
        static bool used, modalShown, inModal, inWindow, pressInWindow;
        static List<Rect> shownWindows = new List<Rect>();
        static readonly List<(int id, Rect rect, WindowFunction f, bool modal, GUISkin skin, bool enabled, Color color)> windows = new List<(int, Rect, WindowFunction, bool, GUISkin, bool, Color)>();

        internal static void Reset() { Drawn = new List<Control>(); modalShown = false; windows.Clear(); shownWindows.Clear(); press = null; }

        internal static void Begin()
        {
            drawing = new List<Control>();
            windows.Clear();
            used = false;
            var pointer = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            if (Input.GetMouseButtonDown(0))
            {
                press = pointer;
                pressInWindow = shownWindows.Any(w => w.Contains(pointer));
            }
            click = Input.GetMouseButtonUp(0) ? pointer : (Vector2?)null;
        }

        /// Each script's OnGUI starts from the engine's defaults.
        internal static void Script(Action onGUI, GUISkin withSkin = null, bool on = true, Color? tint = null, Rect? area = null)
        {
            current = withSkin;
            enabled = on;
            color = tint ?? Color.white;
            stack.Clear();
            clip = area ?? new Rect(0, 0, Screen.width, Screen.height);
            offset = new Vector2(clip.x, clip.y);
            onGUI();
        }

        internal static void End()
        {
            for (int i = 0; i < windows.Count; i++)
            {
                var w = windows[i];
                inModal = w.modal;
                inWindow = true;
                Engine.Guard(() => Script(() => w.f(w.id), w.skin, w.enabled, w.color, w.rect));
            }
            inModal = inWindow = false;
            modalShown = windows.Any(w => w.modal);
            shownWindows = windows.Select(w => w.rect).ToList();
            Drawn = drawing;
        }

        static Rect Screenward(Rect r) => new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);
        static void Record(string kind, Rect r, string text, GUIStyle style) =>
            drawing.Add(new Control { kind = kind, rect = Screenward(r), visible = Intersect(clip, Screenward(r)), text = text ?? "", style = style?.name ?? "", enabled = enabled });
        static bool Hit(Rect r)
        {
            var s = Screenward(r);
            if (!enabled || used || click == null || press == null || (modalShown && !inModal) || (pressInWindow && !inWindow)) return false;
            Vector2 p = click.Value, q = press.Value;
            return used = s.Contains(p) && clip.Contains(p) && s.Contains(q) && clip.Contains(q);
        }
        static string Name(Texture t) => t == null ? "" : "<" + t.name + ">";

        public static bool Button(Rect r, string text) => Button(r, new GUIContent(text), "button");
        public static bool Button(Rect r, string text, GUIStyle style) => Button(r, new GUIContent(text), style);
        public static bool Button(Rect r, Texture image) => Button(r, new GUIContent(image), "button");
        public static bool Button(Rect r, Texture image, GUIStyle style) => Button(r, new GUIContent(image), style);
        public static bool Button(Rect r, GUIContent content, GUIStyle style)
        {
            Record("Button", r, content.image != null ? Name(content.image) : content.text, style);
            return Hit(r);
        }
        public static bool Toggle(Rect r, bool value, string text)
        {
            Record("Toggle", r, (value ? "[x] " : "[ ] ") + text, null);
            return Hit(r) ? !value : value;
        }
        public static void Label(Rect r, string text) => Label(r, text, "label");
        public static void Label(Rect r, string text, GUIStyle style) => Record("Label", r, text, style);
        public static void Box(Rect r, string text) => Box(r, text, "box");
        public static void Box(Rect r, string text, GUIStyle style) => Record("Box", r, text, style);
        public static void Box(Rect r, Texture image, GUIStyle style) => Record("Box", r, Name(image), style);
        public static void DrawTexture(Rect r, Texture image) => Record("Texture", r, Name(image), null);

        public static Rect Window(int id, Rect r, WindowFunction f, string text) => Window(id, r, f, text, "window");
        public static Rect Window(int id, Rect r, WindowFunction f, string text, GUIStyle style) => Open(id, r, f, text, style, false);
        public static Rect ModalWindow(int id, Rect r, WindowFunction f, string text, GUIStyle style) => Open(id, r, f, text, style, true);
        static Rect Open(int id, Rect r, WindowFunction f, string text, GUIStyle style, bool modal)
        {
            windows.Add((id, Screenward(r), f, modal, current, enabled, color));
            Record(modal ? "ModalWindow" : "Window", r, text, style);
            return r;
        }

        public static void BeginGroup(Rect r)
        {
            stack.Push((offset, clip));
            var s = Screenward(r);
            offset = new Vector2(s.x, s.y);
            clip = Intersect(clip, s);
        }
        public static void EndGroup() => (offset, clip) = stack.Pop();
        public static Vector2 BeginScrollView(Rect position, Vector2 scroll, Rect view)
        {
            // Only clamps the given offset to the content; no scrollbars are drawn and neither
            // wheel nor drag moves the view as in Unity, so the scroll value changes only when a
            // script sets it.
            scroll.x = Mathf.Max(0, Mathf.Min(scroll.x, view.width - position.width));
            scroll.y = Mathf.Max(0, Mathf.Min(scroll.y, view.height - position.height));
            BeginGroup(position);
            offset -= scroll;
            return scroll;
        }
        public static void EndScrollView() => EndGroup();

        static Rect Intersect(Rect a, Rect b)
        {
            float x = Mathf.Max(a.x, b.x), y = Mathf.Max(a.y, b.y);
            return new Rect(x, y, Mathf.Max(0, Mathf.Min(a.xMax, b.xMax) - x), Mathf.Max(0, Mathf.Min(a.yMax, b.yMax) - y));
        }
    }
}

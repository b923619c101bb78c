// Stand-in for the Unity engine (UnityEngine.dll): input. The start feeds the pointer, keys, wheel,
// touches and the on-screen keyboard; the scripts read them through the engine's API.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    public enum KeyCode
    {
        None, Escape = 27,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        RightShift = 303, LeftShift = 304
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        static float scroll;
        public static Touch[] touches = new Touch[0];

        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButtonUp(int button) => up[button];
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyDown(string name) => GetKeyDown(Key(name));
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        public static float GetAxis(string axis) => axis == "Mouse ScrollWheel" ? scroll : 0;

        /// A key name as the engine writes it: "q", "escape", "left shift".
        public static KeyCode Key(string name) => Enum.TryParse(name.Replace(" ", ""), true, out KeyCode k) ? k : KeyCode.None;

        // What the start feeds for the coming frame; "down" and "up" last one frame.
        public static void MoveMouse(float x, float y) => mousePosition = new Vector3(x, y, 0);
        public static void SetButton(int button, bool pressed)
        {
            if (pressed && !held[button]) down[button] = true;
            if (!pressed && held[button]) up[button] = true;
            held[button] = pressed;
        }
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && keys.Add(key)) keysDown.Add(key);
            if (!pressed && keys.Remove(key)) keysUp.Add(key);
        }
        public static void Scroll(float amount) => scroll = amount;

        internal static void NextFrame()
        {
            Array.Clear(down, 0, 3);
            Array.Clear(up, 0, 3);
            keysDown.Clear();
            keysUp.Clear();
            scroll = 0;
            touches = new Touch[0];
        }
        internal static void Reset()
        {
            NextFrame();
            Array.Clear(held, 0, 3);
            keys.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public enum TouchScreenKeyboardType { Default }

    public class TouchScreenKeyboard
    {
        /// The keyboard on the screen, for the start to type into.
        public static TouchScreenKeyboard current;
        public string text;
        public bool done, wasCanceled, active;

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder) =>
            current = new TouchScreenKeyboard { text = text, active = true };

        /// The user types text and closes the keyboard.
        public void Type(string typed)
        {
            text = typed;
            done = true;
            active = false;
        }
    }
}

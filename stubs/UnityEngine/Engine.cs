// Stand-in for the Unity engine (UnityEngine.dll): the player loop. Engine is the hook the start
// drives (levels, frames, output); Time, Screen, Application, Debug and the coroutine yields are
// the engine API the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static readonly List<(string name, Action build)> levels = new List<(string, Action)>();
        static readonly List<(int level, bool additive, AsyncOperation op)> loads = new List<(int, bool, AsyncOperation)>();
        static bool building;

        /// Where the engine's console goes: Debug.Log, the page's calls, URLs, movies.
        public static TextWriter Out = Console.Out;
        public static bool QuitRequested { get; internal set; }
        public static IEnumerable<GameObject> Objects => objects.Where(g => !g.destroyed);

        /// Empties the world, the levels and the clock, so a new start begins from nothing.
        public static void Reset()
        {
            objects.Clear(); doomed.Clear(); routines.Clear(); pendingAwake.Clear(); levels.Clear(); loads.Clear();
            Time.time = Time.realtimeSinceStartup = 0; Time.frameCount = 0;
            QuitRequested = false;
            Input.Reset();
            GUI.Reset();
            TouchScreenKeyboard.current = null;
        }

        public static void RegisterLevel(string name, Action build) => levels.Add((name, build));
        internal static int LevelIndex(string name) => levels.FindIndex(l => l.name == name);
        internal static bool HasLevel(int i) => i >= 0 && i < levels.Count;

        /// Builds a level now, as the engine does when it starts: every object first, then Awake.
        public static void LoadFirstLevel(int index) => Build(index, false);

        static void Build(int index, bool additive)
        {
            if (!additive)
                foreach (var g in objects.Where(g => !g.transform.root.gameObject.persistent).ToList())
                    Kill(g);
            building = true;
            try { levels[index].build(); }
            finally { building = false; }
            var awake = pendingAwake.ToList();
            pendingAwake.Clear();
            foreach (var mb in awake) Awake(mb);
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                // The engine's serialization leaves a script's public strings, arrays and lists
                // empty rather than null.
                foreach (var f in mb.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetValue(mb) == null))
                    if (f.FieldType == typeof(string)) f.SetValue(mb, "");
                    else if (f.FieldType.IsArray) f.SetValue(mb, System.Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(mb, Activator.CreateInstance(f.FieldType));
                if (building) pendingAwake.Add(mb);
                else Awake(mb);
            }
        }

        static void Awake(MonoBehaviour mb)
        {
            // Awake runs even when the object is inactive, unlike Unity, which delays it until the
            // GameObject is first activated.
            if (mb.awoken || mb.destroyed) return;
            mb.awoken = true;
            Call(mb, "Awake");
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo Method(Type t, string name)
        {
            if (!methods.TryGetValue((t, name), out var m))
                methods[(t, name)] = m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m;
        }
        static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            var m = Method(mb.GetType(), name);
            // A Start or other message declared as an IEnumerator only returns its enumerator
            // here, which is dropped, so its body never runs; Unity would start it as a coroutine.
            if (m != null && m.GetParameters().Length == args.Length) Guard(() => m.Invoke(mb, args));
        }

        /// Runs engine-called script code; an exception is logged and the frame goes on, as in the
        /// engine.
        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Out.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
            }
        }

        static IEnumerable<MonoBehaviour> Live() => objects.ToList().Where(g => !g.destroyed && g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()).Where(b => !b.destroyed && b.awoken);
        static void Each(string name)
        {
            foreach (var mb in Live()) if (mb.enabled && !mb.destroyed) Call(mb, name);
        }

        /// One frame of the player loop.
        public static void Frame()
        {
            // Every frame lasts exactly fixedDeltaTime and FixedUpdate runs once, unlike Unity,
            // where deltaTime varies and FixedUpdate may run zero or several times a frame.
            Time.deltaTime = Time.fixedDeltaTime;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += Time.deltaTime;
            Time.frameCount++;
            foreach (var mb in Live()) if (mb.enabled && !mb.started) { mb.started = true; Call(mb, "Start"); }
            Each("FixedUpdate");
            Resume(y => y is WaitForFixedUpdate);
            Each("Update");
            Resume(y => !(y is WaitForFixedUpdate || y is WaitForEndOfFrame));
            Each("LateUpdate");
            // Animations step after LateUpdate, unlike Unity, which updates them before
            // LateUpdate, so LateUpdate here reads animation times from the frame before.
            foreach (var a in Objects.Select(g => g.animation).Where(a => a != null)) a.Step(Time.deltaTime);
            GUI.Begin();
            // OnGUI runs once a frame here, unlike Unity, which calls it several times a frame:
            // once for layout and once for each event, repaint included.
            foreach (var mb in Live()) if (mb.enabled && Method(mb.GetType(), "OnGUI") != null) GUI.Script(() => Call(mb, "OnGUI"));
            GUI.End();
            Resume(y => y is WaitForEndOfFrame);
            foreach (var o in doomed.ToList()) Kill(o);
            doomed.Clear();
            foreach (var l in loads.ToList())
            {
                loads.Remove(l);
                Build(l.level, l.additive);
                if (l.op != null) l.op.isDone = true;
                foreach (var mb in Live()) Call(mb, "OnLevelWasLoaded", l.level);
            }
            Input.NextFrame();
        }

        static void Kill(Object o)
        {
            o.destroyed = true;
            if (o is GameObject g)
            {
                foreach (Transform t in g.transform) Kill(t.gameObject);
                foreach (var c in g.components) c.destroyed = true;
                objects.Remove(g);
            }
            else if (o is Component c) c.gameObject?.components.Remove(c);
        }

        internal static void Load(int level, bool additive, AsyncOperation op)
        {
            if (!HasLevel(level)) { Debug.Log("Level " + level + " couldn't be loaded."); return; }
            loads.Add((level, additive, op));
        }

        // Coroutines: a stack of enumerators, resumed in the phase its last yield asks for.
        internal class Routine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object wait;
            public float until;
            public int frame;
            public bool done;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator e)
        {
            var r = new Routine { owner = owner };
            r.stack.Push(e);
            Step(r);
            if (!r.done) routines.Add(r);
            return new Coroutine(r);
        }

        static void Step(Routine r)
        {
            while (r.stack.Count > 0)
            {
                var top = r.stack.Peek();
                bool more = false;
                Guard(() => more = top.MoveNext());
                if (!more) { r.stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
                r.wait = y;
                r.frame = Time.frameCount;
                if (y is WaitForSeconds w) r.until = Time.time + w.seconds;
                return;
            }
            r.done = true;
        }

        static bool Ready(Routine r)
        {
            switch (r.wait)
            {
                case WaitForEndOfFrame _: case WaitForFixedUpdate _: return true;
                case WaitForSeconds _: return Time.time >= r.until;
                case WWW w: return w.isDone;
                case AsyncOperation a: return a.isDone;
                case Coroutine c: return c.routine.done;
                default: return r.frame < Time.frameCount;
            }
        }

        static void Resume(Func<object, bool> kind)
        {
            foreach (var r in routines.ToList())
            {
                if (r.done || !kind(r.wait)) continue;
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { r.done = true; continue; }
                if (Ready(r)) Step(r);
            }
            routines.RemoveAll(r => r.done);
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Engine.Routine routine;
        internal Coroutine(Engine.Routine r) { routine = r; }
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        /// <summary>
        /// Defaults to 0.05 seconds, where Unity's default is 0.02.
        /// </summary>
        public static float fixedDeltaTime = 0.05f;
    }

    public static class Screen
    {
        public static int width = 1024, height = 768;
    }

    public enum ThreadPriority { Low, BelowNormal, Normal, High }

    public static class Application
    {
        public static string dataPath = ".", persistentDataPath = ".";
        public static ThreadPriority backgroundLoadingPriority;

        static int Index(string name)
        {
            int i = Engine.LevelIndex(name);
            if (i < 0) Debug.Log("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            return i;
        }
        public static void LoadLevel(int index) => Engine.Load(index, false, null);
        public static void LoadLevel(string name) => Engine.Load(Index(name), false, null);
        public static void LoadLevelAdditive(string name) => Engine.Load(Index(name), true, null);
        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation();
            Engine.Load(Index(name), false, op);
            return op;
        }
        public static bool CanStreamedLevelBeLoaded(int index) => Engine.HasLevel(index);
        public static void ExternalCall(string functionName, params object[] args) =>
            Engine.Out.WriteLine("ExternalCall " + functionName + "(" + string.Join(", ", args) + ")");
        public static void ExternalEval(string script) => Engine.Out.WriteLine("ExternalEval " + script);
        public static void OpenURL(string url) => Engine.Out.WriteLine("OpenURL " + url);
        public static void Quit()
        {
            Engine.Out.WriteLine("Application.Quit");
            PlayerPrefs.Save();
            Engine.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Out.WriteLine("Debug.Log: " + message);
    }
}

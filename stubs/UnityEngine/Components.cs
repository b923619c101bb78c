// Stand-in for the Unity engine (UnityEngine.dll): the built-in components the scripts use. Nothing
// is rendered; materials keep their properties by name, cameras project points, colliders answer
// raycasts, animations advance their time and audio sources report what they play.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = new Material[0];
        /// <summary>
        /// Returns materials[0] itself, or null when there is none, unlike Unity, which gives each
        /// renderer its own copy of the material on first read.
        /// </summary>
        public Material material { get => materials.FirstOrDefault(); set => materials = new[] { value }; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> all = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            // Any name yields a shader, created and kept on first call, unlike Unity, which
            // returns null for a shader it cannot find.
            if (!all.TryGetValue(name, out var s)) all[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Color GetColor(string prop) => props.TryGetValue(prop, out var v) ? (Color)v : default;
        public void SetColor(string prop, Color c) => props[prop] = c;
        public Texture GetTexture(string prop) => props.TryGetValue(prop, out var v) ? (Texture)v : null;
        public void SetTexture(string prop, Texture t) => props[prop] = t;
    }

    public class Camera : Behaviour
    {
        public int cullingMask = -1;
        public Color backgroundColor;
        public Rect rect = new Rect(0, 0, 1, 1);
        public float nearClipPlane = 0.3f, fieldOfView = 60;

        // A pinhole camera looking down its forward axis over its viewport rect.
        float Half => Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2);
        Vector2 Centre => new Vector2((rect.x + rect.width / 2) * Screen.width, (rect.y + rect.height / 2) * Screen.height);
        float Scale => rect.height * Screen.height / 2;
        Vector3 Local(Vector3 screen) => new Vector3((screen.x - Centre.x) / Scale * Half, (screen.y - Centre.y) / Scale * Half, 1);
        /// Draws the camera's view now; nothing is rendered here.
        public void Render() { }
        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + transform.rotation * (Local(p) * p.z);
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.rotation * Local(p));
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3(Centre.x + v.x / v.z / Half * Scale, Centre.y + v.y / v.z / Half * Scale, v.z);
        }
    }

    public class Light : Behaviour
    {
        public int cullingMask = -1;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float time;
        public bool isPlaying { get; private set; }
        public void Play()
        {
            // isPlaying stays true until Stop or Pause, unlike Unity, where it turns false when a
            // non-looping clip ends; time is never advanced here.
            isPlaying = true;
            Engine.Out.WriteLine("AudioSource plays " + (clip == null ? "nothing" : "'" + clip.name + "'"));
        }
        public void Stop() { isPlaying = false; time = 0; }
        public void Pause() => isPlaying = false;
    }

    public enum WrapMode { Default, Once }

    public class AnimationState
    {
        public string name;
        public float time, length = 1, speed = 1;
        public float normalizedTime { get => time / length; set => time = value * length; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        internal readonly List<AnimationState> states = new List<AnimationState>();
        public WrapMode wrapMode;
        public bool playAutomatically = true;
        bool isPlaying;
        public void AddClip(string name, float length) => states.Add(new AnimationState { name = name, length = length });
        public IEnumerator GetEnumerator() => states.GetEnumerator();
        /// <summary>
        /// Step then advances every added state together, unlike Unity, where Play() plays only the
        /// default clip.
        /// </summary>
        public bool Play() => isPlaying = states.Count > 0;
        public void Stop() { isPlaying = false; foreach (var s in states) s.time = 0; }
        internal void Step(float dt)
        {
            if (!isPlaying || !enabled) return;
            foreach (var s in states)
                s.time = Mathf.Min(s.time + s.speed * dt, s.length);
        }
    }

    public class GUIText : Behaviour
    {
        public string text = "";
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Rect pixelInset;
    }

    /// A box of the given size around the object's position, scaled with it.
    public class Collider : Component
    {
        public Vector3 size = Vector3.one;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Vector3 point;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
        {
            hit = default;
            float best = distance;
            foreach (var c in Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.collider).Where(c => c != null))
            {
                Vector3 half = Vector3.Scale(c.size, c.transform.lossyScale) * 0.5f, min = c.transform.position - half, max = c.transform.position + half;
                float near = 0, far = best;
                for (int i = 0; i < 3; i++)
                {
                    float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z;
                    float d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
                    float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                    if (Math.Abs(d) < 1e-7f) { if (o < lo || o > hi) far = -1; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                // A ray that starts inside a box hits at distance 0 here, unlike Unity, whose
                // Physics.Raycast ignores colliders that contain the ray's origin.
                if (near <= far && far >= 0)
                {
                    best = near;
                    hit = new RaycastHit { collider = c, distance = near, point = ray.origin + ray.direction * near };
                }
            }
            return hit.collider != null;
        }
    }
}

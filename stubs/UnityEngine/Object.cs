// Stand-in for the Unity engine (UnityEngine.dll): the object model. GameObjects, components and
// transforms as the scripts use them; lifetime and messages are run by Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        internal bool destroyed;
        public string name = "";

        public int GetInstanceID() => id;
        public override string ToString() => name;
        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
        public override int GetHashCode() => id;

        public static void Destroy(Object o) { if (!Dead(o)) Engine.doomed.Add(o); }
        public static void DontDestroyOnLoad(Object o)
        {
            if (o is Component c) o = c.gameObject;
            if (o is GameObject g) g.transform.root.gameObject.persistent = true;
        }
        public static Object[] FindObjectsOfType(Type t) =>
            Engine.objects.Where(g => !g.destroyed && g.activeInHierarchy)
                .SelectMany<GameObject, Object>(g => t == typeof(GameObject) ? new Object[] { g } : g.components.Where(c => !c.destroyed && t.IsInstanceOfType(c))).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;
        bool active = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }
        public GameObject() : this("New Game Object") { }

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only flips the flag and sends no OnEnable or OnDisable message, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
        public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);

        public Renderer renderer => GetComponent<Renderer>();
        public Camera camera => GetComponent<Camera>();
        public Light light => GetComponent<Light>();
        public AudioSource audio => GetComponent<AudioSource>();
        public GUITexture guiTexture => GetComponent<GUITexture>();
        public GUIText guiText => GetComponent<GUIText>();
        public Animation animation => GetComponent<Animation>();
        public Collider collider => GetComponent<Collider>();

        /// Calls the method of that name on every script of this object, as the engine does; a
        /// method that returns an IEnumerator is started as a coroutine.
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            // Scripts on an inactive object are called here too, whereas Unity sends no message to
            // inactive objects.
            foreach (var mb in components.OfType<MonoBehaviour>().ToList())
            {
                var m = mb.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                    .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length <= 1);
                if (m == null) continue;
                received = true;
                Engine.Guard(() =>
                {
                    var r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value });
                    if (r is IEnumerator e) mb.StartCoroutine(e);
                });
            }
            // Unity reports a missing receiver as an error; this stub writes it as a plain log
            // line.
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            var path = name.Split('/');
            foreach (var g in Engine.objects.ToList())
            {
                if (g.destroyed || !g.activeInHierarchy || g.name != path[path.Length - 1]) continue;
                var t = g.transform.parent;
                int i = path.Length - 2;
                for (; i >= 0 && t != null && t.name == path[i]; i--) t = t.parent;
                if (i < 0) return g;
            }
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(g => !g.destroyed && g.activeInHierarchy && g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public new string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public Component GetComponent(string type) => gameObject.GetComponent(type);
        public Renderer renderer => gameObject.renderer;
        public GUITexture guiTexture => gameObject.guiTexture;
        public GUIText guiText => gameObject.guiText;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Start(this, routine);
        public Coroutine StartCoroutine_Auto(IEnumerator routine) => Engine.Start(this, routine);
    }

    public sealed class Transform : Component, IEnumerable
    {
        Transform parentT;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentT;
            set
            {
                // Keeps world position and rotation but not world scale, whereas Unity's parent
                // setter also changes localScale to keep the world scale.
                Vector3 p = position;
                Quaternion r = rotation;
                parentT?.children.Remove(this);
                parentT = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }
        public Transform root => parentT == null ? this : parentT.root;
        public int childCount => children.Count(c => !c.gameObject.destroyed);
        public IEnumerator GetEnumerator() => children.Where(c => !c.gameObject.destroyed).ToList().GetEnumerator();
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => !c.gameObject.destroyed && c.name == part)) == null) return null;
            return t;
        }

        public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, localPosition);
            set => localPosition = parentT == null ? value : Vector3.Unscale(Quaternion.Inverse(parentT.rotation) * (value - parentT.position), parentT.lossyScale);
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
    }
}

// Plain stand-in for the Unity engine (UnityEngine), not the engine: objects, components and their
// hierarchy as the game's scripts use them. A destroyed object equals null, and Instantiate makes
// a deep copy whose inner references point at the copy's own parts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name = "";
        internal bool destroyed;

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? (object)a == b : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Only a GameObject is destroyed, and at once, so it tests as null within the same frame.
        /// Unity also destroys a component passed in, and waits until the end of the frame.
        /// </summary>
        public static void Destroy(Object o) => (o as GameObject)?.Kill();

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var copy = ((GameObject)original).Copy(map);
            foreach (var o in map.Values)
                for (var t = o.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(o) is Object r && map.TryGetValue(r, out var n))
                            f.SetValue(o, n);
            copy.name = original.name + "(Clone)";
            copy.transform.up = null;
            copy.transform.position = position;
            copy.transform.eulerAngles = rotation.euler;
            return copy;
        }

        internal Object Clone() => (Object)MemberwiseClone();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name = "", params Type[] types)
        {
            this.name = name;
            transform = Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
            foreach (var t in types)
                if (!typeof(Transform).IsAssignableFrom(t))
                    AddComponent(t);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.up is null || transform.up.gameObject.activeInHierarchy);
        /// <summary>
        /// Sends no OnEnable or OnDisable, which Unity would.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public Component AddComponent(Type type)
        {
            // No Awake runs here, unlike Unity, which calls Awake as the component is added. Start
            // still comes on the first frame the engine finds the component live.
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            // Unity's serializer leaves public strings and arrays empty, never null.
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (f.GetValue(c) == null && f.FieldType == typeof(string))
                    f.SetValue(c, "");
                else if (f.GetValue(c) == null && f.FieldType.IsArray)
                    f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

        /// <summary>
        /// Matches the whole name only; Unity also accepts a path with '/' separators.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.Find(o => !o.destroyed && o.name == name && o.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(o => !o.destroyed && o.tag == tag && o.activeInHierarchy);

        internal GameObject Copy(Dictionary<Object, Object> map)
        {
            var g = (GameObject)Clone();
            map[this] = g;
            g.components = components.ConvertAll(c => (Component)(map[c] = c.Clone()));
            g.transform = (Transform)map[transform];
            g.transform.children = new List<Transform>();
            Engine.objects.Add(g);
            foreach (var t in transform.children)
                g.transform.children.Add(t.gameObject.Copy(map).transform);
            return g;
        }

        internal void Kill()
        {
            foreach (var t in transform.All())
            {
                t.gameObject.destroyed = true;
                t.gameObject.components.ForEach(c => c.destroyed = true);
            }
            transform.up?.children.Remove(transform);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public Component GetComponentInParent(Type type)
        {
            for (var t = transform; !(t is null); t = t.up)
                if (t.gameObject.GetComponent(type) is Component c)
                    return c;
            return null;
        }
        public Component GetComponentInChildren(Type type)
        {
            foreach (var t in transform.All())
                if (t.gameObject.GetComponent(type) is Component c)
                    return c;
            return null;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
        public void StartCoroutine(string methodName) => Engine.Send(this, methodName);
    }

    public class Transform : Component
    {
        internal Transform up;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        Vector3 euler;

        public Vector3 position
        {
            get => up is null ? localPosition : up.position + localPosition;
            set => localPosition = up is null ? value : value - up.position;
        }
        public Vector3 eulerAngles
        {
            get => euler;
            set => euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }
        static float Wrap(float angle) => (angle % 360 + 360) % 360;

        public Transform parent { get => up; set => SetParent(value); }
        public void SetParent(Transform parent)
        {
            var world = position;
            up?.children.Remove(this);
            up = parent;
            parent?.children.Add(this);
            position = world;
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform Find(string name) => children.Find(c => c.gameObject.name == name);

        internal IEnumerable<Transform> All()
        {
            yield return this;
            foreach (var c in children)
                foreach (var d in c.All())
                    yield return d;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}

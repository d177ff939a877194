// Plain stand-in for Unity's object model: objects, game objects, components, behaviours and transforms,
// written from what the scripts call. The frame loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, DontSave = 52 }

    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }
        public HideFlags hideFlags { get; set; }

        // Unity's rule: a destroyed object equals null and tests false.
        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            if ((object)a == null || (object)b == null) return !a == !b;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj)
        {
            // Destroys at once here, sending OnDestroy and detaching the tree before this call
            // returns, whereas Unity defers destruction until after the current frame's Update
            // loop, so the object still works for the rest of that frame.
            if (obj) obj.DestroyNow();
        }

        internal virtual void DestroyNow() => destroyed = true;

        // Copies the object tree with its components' fields, pointing references inside the tree at the copies.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, parent, map);
            copy.name = source.name + "(Clone)";
            foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped))
                            f.SetValue(c, mapped);
            Engine.Wake(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.layer = source.layer;
            copy.activeSelf = source.activeSelf;
            Transform s = source.transform, t = copy.transform;
            t.Attach(parent);
            t.localPosition = s.localPosition;
            t.localRotation = s.localRotation;
            t.localScale = s.localScale;
            map[source] = copy;
            map[s] = t;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone copies every field, private ones included, and shares lists,
                // arrays and other reference values with the original; Unity's Instantiate copies
                // serialized fields only and gives the clone its own copies of serialized lists
                // and arrays.
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                clone.awoken = clone.started = false;
                copy.components.Add(clone);
                Engine.components.Add(clone);
                map[c] = clone;
            }
            foreach (var child in s.children.ToArray())
                CopyTree(child.gameObject, t, map);
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public int layer { get; set; }
        public bool activeSelf { get; internal set; } = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.objects.Add(this);
            foreach (var type in components.Where(c => c != typeof(RectTransform)))
                AddComponent(type);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) Engine.Wake(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Engine.components.Add(c);
            Engine.Wake(this);
            return c;
        }

        internal override void DestroyNow()
        {
            foreach (var child in transform.children.ToArray())
                child.gameObject.DestroyNow();
            foreach (var c in components.ToArray())
                c.DestroyNow();
            transform.Attach(null);
            Engine.objects.Remove(this);
            base.DestroyNow();
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal override void DestroyNow()
        {
            if (awoken) Engine.Send(this, "OnDestroy");
            gameObject.components.Remove(this);
            Engine.components.Remove(this);
            base.DestroyNow();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain flag here: changing it sends no OnEnable or OnDisable, and neither does
        /// SetActive, while Unity sends both.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class Coroutine { }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
            return new Coroutine();
        }

        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        internal void Attach(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        /// <summary>
        /// Keeps world position and rotation but not world scale, since localScale is left
        /// unchanged; Unity's SetParent keeps the world scale as well by default.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            Attach(newParent);
            position = p;
            rotation = r;
            Engine.Wake(gameObject);
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        internal Vector3 right => rotation * Vector3.right;
        internal Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parent == null ? local : parent.TransformPoint(local);
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parent == null ? p : parent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(xAngle, yAngle, zAngle);
            rotation = relativeTo == Space.World ? q * rotation : rotation * q;
        }

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position, Vector3.up);
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// This is just localPosition here, ignoring anchors and pivot; in Unity it is the pivot's
        /// position relative to the anchors, so the two agree only for some anchor setups.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector3 anchoredPosition3D
        {
            get => localPosition;
            set => localPosition = value;
        }
    }
}

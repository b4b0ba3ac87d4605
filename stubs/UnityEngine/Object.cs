// Stand-in for the Unity engine (UnityEngine.dll): objects, game objects, components and transforms.
// It renders nothing; it keeps the object tree and runs the scripts on it the way the engine does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; } = string.Empty;
        internal bool destroyed_;
        internal bool keepOnLoad_;

        public override string ToString() { return name; }
        /// <summary>
        /// Two live objects can share an ID here, since the runtime hash code is not unique.
        /// Unity's instance IDs are unique among loaded objects.
        /// </summary>
        public int GetInstanceID() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed_;
            bool bn = ReferenceEquals(b, null) || b.destroyed_;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object x ? this == x : (o == null && this == null); }
        public override int GetHashCode() { return GetInstanceID(); }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj == null) return;
            if (t > 0f) { FrameRunner.After(t, () => Destroy(obj)); return; }
            // Destruction happens at once here, so OnDisable and OnDestroy run inside this call.
            // Unity only marks the object and destroys it after the current Update loop.
            if (obj is GameObject go) go.destroyTree();
            else if (obj is Component c) c.gameObject?.removeComponent(c);
            else obj.destroyed_ = true;
        }
        public static void DestroyObject(Object obj, float t = 0f) { Destroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target is Component c ? c.gameObject : target as GameObject;
            // The root of any object is kept here. Unity's DontDestroyOnLoad only works on root
            // objects and their components, and warns otherwise.
            if (go != null) go.transform.root.gameObject.keepOnLoad_ = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static Object Instantiate(Object original)
        {
            if (original is GameObject go) return go.cloneTree(null);
            if (original is Component c) return c.gameObject.cloneTree(null).GetComponent(c.GetType());
            // Any other object, such as a ScriptableObject, comes back as the same instance here.
            // Unity returns a new copy.
            return original;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type t) { return FindObjectsOfType(t).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type t)
        {
            var list = new List<Object>();
            foreach (var go in GameObject.all_.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (t.IsInstanceOfType(go)) list.Add(go);
                list.AddRange(go.components_.Where(c => t.IsInstanceOfType(c) && !c.destroyed_));
            }
            return list.ToArray();
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all_ = new List<GameObject>();
        internal readonly List<Component> components_ = new List<Component>();
        internal bool activeSelf_ = true;
        internal bool isAsset_;

        public int layer { get; set; }
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset_ = asset;
            transform = new Transform();
            transform.gameObject = this;
            components_.Add(transform);
            if (!asset) all_.Add(this);
        }

        public bool activeSelf { get { return activeSelf_; } }
        public bool activeInHierarchy
        {
            get { return activeSelf_ && !destroyed_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        public bool GetActive() { return activeSelf_; }
        public void SetActive(bool value)
        {
            if (activeSelf_ == value) return;
            activeSelf_ = value;
            // Deactivating calls no OnDisable here, and reactivating calls Awake and OnEnable only
            // on scripts not yet woken. Unity calls OnDisable and OnEnable on each enabled script
            // whenever the object leaves or joins the active hierarchy.
            if (value && activeInHierarchy) FrameRunner.awakeTree(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type t)
        {
            var c = attach(t);
            if (!isAsset_ && activeInHierarchy) FrameRunner.awake(c);
            return c;
        }
        /// <summary>Adds a component without waking it (clones, prefabs and scenes wake their tree once built).</summary>
        internal Component attach(Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            c.gameObject = this;
            components_.Add(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type t) { return components_.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed_); }
        public T[] GetComponents<T>() { return components_.Where(c => c is T && !c.destroyed_).Cast<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            foreach (var go in transform.selfAndDescendants())
            {
                if (includeInactive || go.activeInHierarchy) list.AddRange(go.GetComponents<T>());
            }
            return list.ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                var root = all_.FirstOrDefault(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy);
                var t = root == null ? null : root.transform.Find(parts[1]);
                return t == null || !t.gameObject.activeInHierarchy ? null : t.gameObject;
            }
            return all_.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool found = false;
            foreach (var c in components_.ToArray())
            {
                if (c is MonoBehaviour mb && !c.destroyed_) found |= FrameRunner.invokeByName(mb, method, value);
            }
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }
        public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored here, so no error is logged when nothing receives
            // the message. Unity logs one under RequireReceiver.
            foreach (var go in transform.selfAndDescendants()) go.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
        }

        internal void removeComponent(Component c)
        {
            if (c.destroyed_) return;
            FrameRunner.destroyComponent(c);
            components_.Remove(c);
        }

        internal void destroyTree()
        {
            if (destroyed_) return;
            foreach (var child in transform.children_.ToArray()) child.gameObject.destroyTree();
            foreach (var c in components_.ToArray()) FrameRunner.destroyComponent(c);
            destroyed_ = true;
            transform.SetParent(null);
            all_.Remove(this);
        }

        internal GameObject cloneTree(Transform parent)
        {
            var go = new GameObject(parent == null ? name + "(Clone)" : name, false);
            go.activeSelf_ = activeSelf_;
            go.transform.localPosition = transform.localPosition;
            go.transform.localRotation = transform.localRotation;
            go.transform.localScale = transform.localScale;
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (var c in components_)
            {
                if (c is Transform) continue;
                var copy = go.attach(c.GetType());
                // Every instance field is copied by reference here, private and non-serialized
                // fields included. Unity's Instantiate copies only serialized fields and gives
                // serialized lists and arrays their own copies.
                foreach (var f in FrameRunner.fieldsOf(c.GetType())) f.SetValue(copy, f.GetValue(c));
            }
            foreach (var child in transform.children_.ToArray()) child.gameObject.cloneTree(go.transform);
            if (parent == null)
            {
                // References between the original's components point at the copies, as in Unity.
                var from = GetComponentsInChildren<Component>(true).ToList();
                var to = go.GetComponentsInChildren<Component>(true);
                foreach (var c in to)
                    foreach (var f in FrameRunner.fieldsOf(c.GetType()))
                        if (f.GetValue(c) is Component r && from.IndexOf(r) is var i && i >= 0) f.SetValue(c, to[i]);
            }
            if (parent == null && go.activeInHierarchy) FrameRunner.awakeTree(go);
            return go;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public new string name { get { return gameObject != null ? gameObject.name : base.name; } set { if (gameObject != null) gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(method, value, options); }
        public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.BroadcastMessage(method, value, options); }
    }

    public class Behaviour : Component
    {
        internal bool enabled_ = true;
        public bool enabled
        {
            get { return enabled_; }
            set
            {
                if (enabled_ == value) return;
                enabled_ = value;
                if (this is MonoBehaviour mb && gameObject.activeInHierarchy) FrameRunner.call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return enabled_ && gameObject.activeInHierarchy; } }
    }

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable<Transform>
    {
        internal readonly List<Transform> children_ = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition); }
            set
            {
                if (parent == null) { localPosition = value; return; }
                var d = Quaternion.Inverse(parent.rotation) * (value - parent.position);
                var s = parent.lossyScale;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }
        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }
        public Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Transform root { get { var t = this; while (t.parent != null) t = t.parent; return t; } }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            var pos = position;
            if (parent != null) parent.children_.Remove(this);
            parent = p;
            if (p != null) p.children_.Add(this);
            if (worldPositionStays) position = pos;
            if (p != null && gameObject.activeInHierarchy) FrameRunner.awakeTree(gameObject);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children_.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }
        public void Rotate(Vector3 euler) { localRotation = localRotation * Quaternion.Euler(euler); }

        internal IEnumerable<GameObject> selfAndDescendants()
        {
            yield return gameObject;
            foreach (var c in children_.ToArray())
                foreach (var g in c.selfAndDescendants()) yield return g;
        }
        public IEnumerator<Transform> GetEnumerator() { return children_.ToList().GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        /// <summary>
        /// The rect always starts at 0,0 here. Unity places it by the pivot, so a centered pivot
        /// gives x and y of minus half the size.
        /// </summary>
        public Rect rect { get { return new Rect(0, 0, sizeDelta.x, sizeDelta.y); } }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var o = (T)Activator.CreateInstance(typeof(T), true);
            // Only OnEnable is called here. Unity calls Awake and then OnEnable on a new
            // ScriptableObject.
            FrameRunner.call(o, "OnEnable");
            return o;
        }
    }
}

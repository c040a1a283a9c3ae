// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and RectTransform, with the lifecycle, messages and copies that the game relies on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name = string.Empty;

        public virtual string name { get { return _name; } set { _name = value; } }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => ReferenceEquals(this, other) || (other == null && destroyed);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Cloner.Instantiate(original, position, rotation);

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) Engine.pendingDestroy.Add(obj);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool _activeSelf = true;
        internal bool activeFlag { set { _activeSelf = value; } }

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.objects.Add(this);
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb && activeInHierarchy) Engine.Awaken(mb);
            return c;
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public Component GetComponent(string type) =>
            components.FirstOrDefault(c => !c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public void SetActive(bool value)
        {
            if (value == _activeSelf) return;
            var before = transform.Subtree().Select(t => t.gameObject.activeInHierarchy).ToList();
            _activeSelf = value;
            var subtree = transform.Subtree().ToList();
            for (int i = 0; i < subtree.Count; i++)
            {
                GameObject g = subtree[i].gameObject;
                if (g.activeInHierarchy == before[i]) continue;
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (value) Engine.Awaken(mb);
                    else if (mb.enabled && mb.awoken) Engine.Call(mb, "OnDisable");
                }
            }
        }

        // Unity 4 shortcuts to own components.
        public Animation animation => GetComponent<Animation>();

        /// <summary>
        /// A name holding '/' is compared as a whole here, unlike Unity, which reads it as a path
        /// down the hierarchy.
        /// </summary>
        public static GameObject Find(string name) =>
            Engine.objects.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);

        public void SendMessage(string methodName) => Engine.Send(this, methodName, null, true);
        public void SendMessage(string methodName, object value) => Engine.Send(this, methodName, value, true);
        public void SendMessage(string methodName, SendMessageOptions options) =>
            Engine.Send(this, methodName, null, options == SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value, SendMessageOptions options) =>
            Engine.Send(this, methodName, value, options == SendMessageOptions.RequireReceiver);
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public Component GetComponent(string type) => go.GetComponent(type);

        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
        public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) =>
            go.SendMessage(methodName, value, options);

        // Unity 4 shortcuts to sibling components.
        public AudioSource audio => GetComponent<AudioSource>();
        public Collider collider => GetComponent<Collider>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Animation animation => GetComponent<Animation>();
        public GUIText guiText => GetComponent<GUIText>();
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (value == _enabled) return;
                _enabled = value;
                if (this is MonoBehaviour mb && mb.awoken && go.activeInHierarchy)
                    Engine.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.coroutines.RemoveAll(c => c.owner == this);
        public static void print(object message) => Debug.Log(message);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal int resumeFrame;
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component, IEnumerable
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 _localPosition;
        Quaternion _localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
        public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value.OrIdentity(); } }

        public Vector3 position
        {
            // World position leaves out every scale here. Unity scales localPosition by the
            // parents' scales before rotating it, so the two agree only while every parent's scale
            // is one.
            get { return _parent == null ? _localPosition : _parent.position + _parent.rotation * _localPosition; }
            set { _localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = _parent == null ? value.OrIdentity() : Quaternion.Inverse(_parent.rotation) * value.OrIdentity(); }
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

        public Transform parent { get { return _parent; } set { SetParent(value); } }

        /// <summary>Keeps the world position and rotation, as Unity's parent setter does.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (_parent != null) _parent.children.Remove(this);
            _parent = newParent;
            if (newParent != null) newParent.children.Add(this);
            position = pos;
            rotation = rot;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only direct children are searched, by exact name. Unity's Transform.Find also takes a
        /// path such as "a/b" to reach deeper children.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
        public Transform FindChild(string name) => Find(name);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        internal IEnumerable<Transform> Subtree()
        {
            yield return this;
            foreach (var c in children.ToList())
                foreach (var t in c.Subtree()) yield return t;
        }

        /// <summary>Moves in the transform's own axes.</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Rotate(Vector3 eulerAngles) => _localRotation = _localRotation * Quaternion.Euler(eulerAngles);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100);

        /// <summary>
        /// Built from pivot and sizeDelta alone. In Unity the rect also depends on the anchors and
        /// the parent's rect, and it matches this only when the anchors meet at one point.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }
}

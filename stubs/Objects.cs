// Stand-in for the Unity engine's object model, which no registry serves: game objects, components
// and the transform hierarchy as plain objects. Rotation and scale are not carried down the
// hierarchy; positions are.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        /// <summary>As in Unity, a destroyed object equals null.</summary>
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (Gone(a) && Gone(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        static bool Gone(Object o) => o is null || o.destroyed;
        public override string ToString() => $"{name} ({GetType().Name})";
        internal Object Copy() => (Object)MemberwiseClone();

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.Destroy((GameObject)obj, false);
        /// <summary>
        /// Destroy and DestroyImmediate both cast to GameObject, so passing a component throws an
        /// InvalidCastException here, unlike Unity, which destroys just that component.
        /// </summary>
        public static void DestroyImmediate(Object obj) => Engine.Destroy((GameObject)obj, true);
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.components.Where(c => !c.destroyed && c.gameObject.inScene).OfType<T>().ToArray();

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copy = Engine.Clone(original, parent);
            copy.transform.localPosition = original.transform.localPosition;
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            var copy = Engine.Clone(original, parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
    }

    public class GameObject : Object
    {
        public int layer;
        internal bool inScene = true, kept;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new() => (T)Engine.Add(this, new T());
        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : class
        {
            var found = GetComponent<T>();
            foreach (Transform child in transform)
                found ??= child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();
    }

    public class Component : Object
    {
        internal bool awake, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() where T : class => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs to the first yield at once.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Transform : Component, IEnumerable
    {
        Transform _parent;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;
        public Quaternion localRotation { get => rotation; set => rotation = value; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        /// <summary>Keeps the world position, as Unity does.</summary>
        public Transform parent
        {
            get => _parent;
            set { var world = position; Attach(value); position = world; }
        }

        internal void Attach(Transform newParent)
        {
            _parent?.children.Remove(this);
            _parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal Vector3 min => transform.position + center - size * 0.5f;
        internal Vector3 max => transform.position + center + size * 0.5f;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Returns the first Camera in the scene whatever its tag, unlike Unity, which looks for an
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();

        /// <summary>A plain top-down camera: the screen point (x, y) is straight above the world point (x, z).</summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray(new Vector3(position.x, transform.position.y, position.y), Vector3.down);
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, (float time, Action play)> clips = new Dictionary<string, (float, Action)>();

        /// <summary>Stand-in for clip data: what the clip of that name does once its time has passed.</summary>
        public void AddClip(string name, float time, Action play) => clips[name] = (time, play);
        public void SetTrigger(string name) => Run(name);
        /// <summary>
        /// A false value does nothing and a true one plays the clip of that name, unlike Unity,
        /// where a bool only sets a parameter that the state machine reads.
        /// </summary>
        public void SetBool(string name, bool value) { if (value) Run(name); }
        public void Play(string stateName) => Run(stateName);

        void Run(string clip)
        {
            Debug.Log($"{name} animates {clip}");
            if (clips.TryGetValue(clip, out var data))
                Engine.StartCoroutine(this, Engine.After(data.time, data.play));
        }
    }

    public class ParticleSystem : Component
    {
        public void Play(bool withChildren = true) => Debug.Log($"{name} particles");
    }

    public class Sprite : Object { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class SerializeField : Attribute { }
    public class SelectionBaseAttribute : Attribute { }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    /// <summary>
    /// AddComponent ignores this attribute here, unlike Unity, which adds the required component
    /// along with the one that asks for it.
    /// </summary>
    public class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }
}

// Stand-in for Unity's engine: objects, game objects and components as the game's scripts see them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object other) => this == other as Object;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Destroy takes effect at once rather than after the current Update loop as in Unity, and
        /// sends OnDisable but never OnDestroy.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.Remove();
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                component.destroyed = true;
                component.Sync();
            }
            else if (obj != null)
            {
                obj.destroyed = true;
            }
        }

        /// <summary>
        /// Any object is marked here; Unity's DontDestroyOnLoad only works on root objects and
        /// warns for others.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

        public static T FindObjectOfType<T>() where T : Object =>
            Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).FirstOrDefault();

        /// <summary>
        /// Clones the whole hierarchy; references inside it point at the clones, others stay.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent = null) where T : Object
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            // Only game objects and components can be copied here; for any other object, such as a
            // material, source is null and Copy throws, whereas Unity's Instantiate clones it.
            var source = (original as Component)?.gameObject ?? original as GameObject;
            Host.hold++;
            GameObject clone;
            try
            {
                clone = source.Copy(map, parent);
                foreach (var pair in map.Where(p => p.Key is Component).ToArray())
                {
                    Host.CopyFields(pair.Key, pair.Value, map);
                }
                clone.name = source.name + "(Clone)";
            }
            finally
            {
                Host.hold--;
            }
            Host.Sync(clone);
            return (T)map[original];
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            activeSelf = true;
            transform = (Transform)Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Host.objects.Add(this);
            foreach (var type in components.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(type);
            }
            Host.Sync(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; }
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name) => Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Host.Sync(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(required.m_Type0.IsInstanceOfType))
                {
                    AddComponent(required.m_Type0);
                }
            }
            var component = Attach((Component)Activator.CreateInstance(type, true));
            Host.Sync(this);
            return component;
        }

        Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        internal GameObject Copy(Dictionary<object, object> map, Transform parent)
        {
            var clone = new GameObject(name, transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes) { tag = tag, activeSelf = activeSelf };
            map[this] = clone;
            map[transform] = clone.transform;
            clone.transform.SetParent(parent, false);
            foreach (var component in components.Where(c => c != transform))
            {
                map[component] = clone.Attach((Component)Activator.CreateInstance(component.GetType(), true));
            }
            foreach (var child in transform.children)
            {
                child.gameObject.Copy(map, clone.transform);
            }
            return clone;
        }

        internal void Remove()
        {
            if (destroyed)
            {
                return;
            }
            activeSelf = false;
            Host.Sync(this);
            foreach (var child in transform.children.ToArray())
            {
                child.gameObject.Remove();
            }
            transform.SetParent(null, false);
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
            Host.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        internal bool awoken, live, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            void Collect(Transform t)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    found.AddRange(t.gameObject.components.OfType<T>());
                    t.children.ForEach(Collect);
                }
            }
            Collect(transform);
            return found.ToArray();
        }

        /// <summary>
        /// Awake when first active, then OnEnable or OnDisable as activity changes.
        /// </summary>
        internal void Sync()
        {
            if (Host.hold > 0)
            {
                return;
            }
            bool active = !destroyed && gameObject.activeInHierarchy;
            if (active && !awoken)
            {
                awoken = true;
                Host.Send(this, "Awake");
            }
            bool shouldLive = active && awoken && (!(this is Behaviour b) || b.enabled);
            if (shouldLive != live)
            {
                live = shouldLive;
                Host.Send(this, live ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                Sync();
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Returns nothing, where Unity's StartCoroutine returns a Coroutine handle.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Host.Run(this, routine);

        public static void print(object message) => Debug.Log(message);
    }

    public sealed class WaitForEndOfFrame
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public sealed class SpaceAttribute : Attribute
    {
    }

    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        /// <summary>
        /// Takes one type, where Unity's RequireComponent also has constructors for two and three.
        /// </summary>
        public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;
    }
}

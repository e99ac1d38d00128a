// Stand-in for UnityEngine.GameObject: an object in the hierarchy holding components.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        private bool activeSelfValue = true;
        private Transform transformValue;

        /// <summary>
        /// Any string is accepted here; Unity throws when the tag is not defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var type in components) AddComponent(type);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            transformValue = new Transform();
            Attach(transformValue);
            if (!asset) Host.Register(this);
        }

        public Transform transform => transformValue;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfValue;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transformValue; t != null; t = t.parent)
                    if (!t.gameObject.activeSelfValue) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool wasActive = activeInHierarchy;
            activeSelfValue = value;
            Host.OnActiveChanged(this, wasActive);
        }

        internal void SetActiveWithoutMessages(bool value) => activeSelfValue = value;

        public bool CompareTag(string t) => tag == t;

        internal void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
        }

        /// <summary>Swaps the plain Transform for a RectTransform, keeping its place in the hierarchy.</summary>
        internal void UseRectTransform()
        {
            if (transformValue is RectTransform) return;
            var rect = new RectTransform();
            rect.TakeOver(transformValue);
            rect.owner = this;
            components[components.IndexOf(transformValue)] = rect;
            transformValue.destroyed = true;
            transformValue = rect;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type) => AddComponent(type, true);

        internal Component AddComponent(Type type, bool runMessages)
        {
            foreach (RequireComponent require in type.GetCustomAttributes<RequireComponent>(true))
            {
                foreach (var required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (required == null) continue;
                    if (typeof(Transform).IsAssignableFrom(required))
                    {
                        if (required == typeof(RectTransform)) UseRectTransform();
                    }
                    else if (GetComponent(required) == null)
                    {
                        AddComponent(required, runMessages);
                    }
                }
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform)) UseRectTransform();
                return transformValue;
            }
            var component = (Component)Activator.CreateInstance(type, true);
            SerializedFields.FillDefaults(component);
            Attach(component);
            if (runMessages) Host.OnComponentAdded(component);
            return component;
        }

        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T && c);

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && c);

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>() => components.Where(c => c && c is T).Cast<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(transformValue, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(Transform t, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            found.AddRange(t.gameObject.GetComponents<T>());
            foreach (Transform child in t) Collect(child, includeInactive, found);
        }

        /// <summary>
        /// Inactive objects are searched too; Unity's GetComponentInParent without includeInactive
        /// returns components on active objects only.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transformValue; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        /// <summary>
        /// Only the whole name is matched here; Unity's Find reads a name containing a slash as a
        /// path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) =>
            Host.LiveObjects().FirstOrDefault(go => go.name == name && go.activeInHierarchy);

        /// <summary>
        /// Any tag with no match gives null here; Unity throws for a tag that is not defined in the
        /// project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Host.LiveObjects().FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
    }
}

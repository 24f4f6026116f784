// Stand-in for the Unity engine's GameObject: components, activation (Awake on first activation),
// layer, tag, SendMessage. Every live object is kept in Engine's list; prefabs are kept out of it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool dontDestroy;
        internal bool isPrefab;
        private bool _activeInHierarchy;
        /// <summary>
        /// This is a plain field, so any int is kept, while Unity accepts only layers 0 to 31 and
        /// reports an error for any other value.
        /// </summary>
        public int layer;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
            transform = rect ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.objects.Add(this);
            _activeInHierarchy = true;
            if (components == null) return;
            foreach (Type t in components)
            {
                if (t != null && t != typeof(RectTransform)) AddComponent(t);
            }
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy { get { return _activeInHierarchy && !destroyed; } }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            RefreshActive();
        }

        /// <summary>Makes a new object inactive without messages, while Instantiate builds it.</summary>
        internal void Suspend()
        {
            activeSelfValue = false;
            _activeInHierarchy = false;
        }

        internal void RefreshActive()
        {
            Transform p = transform.parent;
            bool now = activeSelfValue && !destroyed && !transform.root.gameObject.isPrefab && (p == null || p.gameObject.activeInHierarchy);
            bool was = _activeInHierarchy;
            _activeInHierarchy = now;
            if (now && !was)
            {
                foreach (Component c in components.ToArray()) c.Activated();
            }
            else if (!now && was)
            {
                foreach (Component c in components.ToArray()) c.Deactivated();
            }
            foreach (Transform child in transform.children.ToArray()) child.gameObject.RefreshActive();
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        internal void RemoveComponent(Component c)
        {
            components.Remove(c);
            c.Deactivated();
            c.destroyed = true;
        }

        internal void DestroyTree()
        {
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyTree();
            foreach (Component c in components) { c.Deactivated(); c.destroyed = true; }
            destroyed = true;
            _activeInHierarchy = false;
            transform.AttachTo(null);
            Engine.objects.Remove(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (activeInHierarchy) c.Activated();
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            if (activeInHierarchy)
            {
                T own = GetComponent<T>();
                if (own != null) return own;
            }
            foreach (Transform child in transform.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            if (!includeInactive && !activeInHierarchy) return found.ToArray();
            foreach (Component c in components) if (c is T t) found.Add(t);
            foreach (Transform child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            return found.ToArray();
        }

        /// <summary>
        /// Any string is compared here; Unity reports an error for a tag that is not defined in the
        /// project.
        /// </summary>
        public bool CompareTag(string value) { return tag == value; }

        /// <summary>Calls the named method on every script of this object, with the value when it takes one.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour) Engine.Call(c, methodName, value);
            }
        }
    }
}

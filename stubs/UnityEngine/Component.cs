// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour (coroutines started by
// IEnumerator or by method name, stopped when their object is deactivated or destroyed).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public bool CompareTag(string value) { return owner.CompareTag(value); }
        public void SendMessage(string methodName, object value = null) { owner.SendMessage(methodName, value); }

        internal virtual void Activated()
        {
            if (awoken || destroyed || owner.destroyed) return;
            awoken = true;
            if (this is MonoBehaviour) Engine.Call(this, "Awake", null);
        }

        internal virtual void Deactivated() { }

        /// <summary>Per-frame work of the engine's own components (animators), after the scripts' Update.</summary>
        internal virtual void Tick(float deltaTime) { }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field in this stub, so changing it calls nothing, while Unity sends
        /// OnEnable or OnDisable to a MonoBehaviour on an active object when its enabled value
        /// changes.
        /// </summary>
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            Engine.coroutines.Add(co);
            co.Step();
            return co;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            var routine = (IEnumerator)Engine.Call(this, methodName, null);
            return StartCoroutine(routine);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray()) co.Stop();
        }

        internal override void Deactivated() { StopAllCoroutines(); }
    }
}

// Stand-in for the Unity engine: objects, game objects and components, with the messages and
// coroutines that Unity gives them. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // False once the object is null or destroyed, as in Unity.
        public static implicit operator bool(Object o)
        {
            return o is not null && !o.destroyed;
        }

        // Only game objects are destroyed here.
        public static void Destroy(Object o)
        {
            GameObject go = (GameObject)o;
            // Unlike Unity, which destroys at the end of the frame, the object reads false and
            // leaves the hierarchy at once.
            if (go.activeInHierarchy) go.Propagate(false);
            go.Detach();
            go.MarkDestroyed();
        }
    }

    public class ScriptableObject : Object
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class GameObject : Object
    {
        public readonly List<GameObject> children = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        private GameObject parentObject;

        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            Engine.roots.Add(this);
        }

        public GameObject parent
        {
            get { return parentObject; }
            set
            {
                Detach();
                parentObject = value;
                (value == null ? Engine.roots : value.children).Add(this);
            }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (parentObject == null || parentObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Propagate(value);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy) Engine.Wake(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
            {
                if (c is T found) return found;
            }
            return null;
        }

        // Awake and OnEnable as the subtree comes into the hierarchy; its coroutines stop as it leaves.
        internal void Propagate(bool active)
        {
            // Leaving the hierarchy sends no OnDisable here, unlike Unity.
            foreach (Component c in components.ToArray())
            {
                if (active) Engine.Wake(c);
                else Engine.StopCoroutines(c, null);
            }
            foreach (GameObject child in children.ToArray())
            {
                if (child.activeSelf) child.Propagate(active);
            }
        }

        internal void Detach()
        {
            (parentObject == null ? Engine.roots : parentObject.children).Remove(this);
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
            children.ForEach(c => c.MarkDestroyed());
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: setting it sends no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled = true;
        internal bool awoken;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine, null);
        }

        public void StartCoroutine(string methodName, object value = null)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
            Engine.StartCoroutine(this, (IEnumerator)method.Invoke(this, args), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutines(this, methodName);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this, null);
        }
    }
}

// Stand-in for Unity's UnityEngine (engine host): GameObject with its components, active flags and lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset;

        // typeof(RectTransform) among the types gives the object a RectTransform; the others are added.
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.go = this;
            components.Add(transform);
            EngineLoop.objects.Add(this);
            foreach (Type t in types)
            {
                if (!typeof(Transform).IsAssignableFrom(t))
                {
                    AddComponent(t);
                }
            }
        }

        public Transform transform { get; }

        public GameObject gameObject => this;

        public bool activeSelf { get; internal set; } = true;

        // Prefabs and destroyed objects are never active.
        public bool activeInHierarchy => !destroyed && !asset && activeSelf && (transform.parentT is null || transform.parentT.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value != activeSelf)
            {
                bool was = activeInHierarchy;
                activeSelf = value;
                // Deactivating sends no OnDisable to the components, unlike Unity.
                EngineLoop.activeChanged(this, was);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = make(type);
            EngineLoop.fill(c);
            // While a scene is being built, Awake waits for loadScene, whereas Unity's
            // AddComponent wakes the component on an active object at once.
            if (c is MonoBehaviour b && !EngineLoop.building && activeInHierarchy)
            {
                EngineLoop.wake(b);
            }
            return c;
        }

        internal Component make(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default;
        }

        // Self first, then depth-first; inactive objects are skipped unless includeInactive.
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            collect(list, includeInactive);
            return list.ToArray();
        }

        void collect<T>(List<T> list, bool includeInactive)
        {
            if (includeInactive || activeInHierarchy)
            {
                foreach (Component c in components)
                {
                    if (c is T t)
                    {
                        list.Add(t);
                    }
                }
                foreach (Transform child in transform.children)
                {
                    child.go.collect(list, includeInactive);
                }
            }
        }
    }
}

// Stand-in for the Unity engine: GameObject, a named holder of components in a scene, active or not.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal string scene;
        internal bool isAsset;
        bool selfActive = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            scene = Engine.ActiveSceneName;
            components.Add(new Transform { gameObject = this });
            Engine.Register(this);
        }

        internal GameObject(string name, bool asset) : this(name)
        {
            isAsset = asset;
            if (asset)
            {
                scene = null;
            }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return selfActive; }
        }

        /// <summary>
        /// Unity exposes activeInHierarchy publicly, but this stub keeps it internal. It is also
        /// worked out on each read by walking up the parents, and it reads false for an asset, a
        /// destroyed object or an object that is inactive itself.
        /// </summary>
        internal bool activeInHierarchy
        {
            get
            {
                if (isAsset || destroyed || !selfActive)
                {
                    return false;
                }
                Transform parent = transform.parent;
                return (object)parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (selfActive == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            selfActive = value;
            bool now = activeInHierarchy;
            if (!was && now)
            {
                Engine.Activate(this);
            }
            else if (was && !now)
            {
                Engine.Deactivate(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.m_Type0) == null)
                {
                    AddComponent(req.m_Type0);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            Engine.InitSerializedFields(c);
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy && !go.isAsset)
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (!c.destroyed && c is T t)
                {
                    list.Add(t);
                }
            }
            foreach (Transform child in go.transform)
            {
                Collect(child.gameObject, list, includeInactive);
            }
        }

        /// <summary>
        /// Unity's GetComponentInChildren is public, but this stub keeps it internal. It collects
        /// every match into an array and keeps the first one.
        /// </summary>
        internal T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }
    }
}

// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour, whose messages (Awake, OnEnable,
// Start, Update, LateUpdate, OnDisable, OnDestroy, the application messages), coroutines and invokes the
// Engine class runs as the engine would.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
            internal set { owner = value; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>(false);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; (object)t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return owner.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                if (this is MonoBehaviour mb && owner.activeInHierarchy)
                {
                    if (value)
                    {
                        Engine.Enable(mb);
                    }
                    else
                    {
                        Engine.Disable(mb);
                    }
                }
            }
        }

        /// <summary>
        /// Unity makes isActiveAndEnabled public; this stub keeps it internal.
        /// </summary>
        internal bool isActiveAndEnabled
        {
            get { return isEnabled && !destroyed && owner.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool onEnableCalled;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return Engine.StartCoroutine(this, (IEnumerator)Engine.CallMessage(this, methodName));
        }

        public void Invoke(string methodName, float time)
        {
            Engine.ScheduleInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.ScheduleInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Engine.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.CancelInvokes(this, methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return Engine.IsInvoking(this, methodName);
        }
    }
}

// Stands in for UnityEngine.GameObject: its components, active state, AddComponent/GetComponent, SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform trans;
        internal bool active = true;
        // a prefab held by Resources (a test registration): not part of the scene
        internal bool isAsset;

        public GameObject(string name)
        {
            this.name = name;
            trans = new Transform();
            Attach(trans);
            Frame.AddRoot(this);
        }

        // a bare object for Instantiate: no transform yet, not in the scene
        internal GameObject(string name, bool bare)
        {
            this.name = name;
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return trans; }
        }

        #region active
        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (trans.parent == null || trans.parent.gameObject.activeInHierarchy); }
        }

        internal bool InScene
        {
            get
            {
                Transform t = trans;
                while (t.parent != null) t = t.parent;
                return !t.gameObject.isAsset && !destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool wasActive = activeInHierarchy;
            active = value;
            bool nowActive = activeInHierarchy;
            if (!wasActive && nowActive) Lifecycle.Activate(this);
            else if (wasActive && !nowActive) Lifecycle.Deactivate(this);
        }
        #endregion

        #region components
        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return trans;
            if (componentType == typeof(RectTransform) || RectTransform.Needs(componentType))
            {
                if (!(trans is RectTransform)) trans.BecomeRect();
                if (componentType == typeof(RectTransform)) return trans;
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (c is Behaviour b) Lifecycle.Added(b);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default(T);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components)
                if (c is T t) list.Add(t);
            foreach (Transform child in go.trans.children.ToArray())
                Collect(child.gameObject, includeInactive, list);
        }
        #endregion

        #region messages
        // calls the method of that name on the object's scripts; a receiver's exception reaches the caller
        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c.destroyed) continue;
                MethodInfo m = Lifecycle.Find(c.GetType(), methodName);
                if (m == null) continue;
                received = true;
                try
                {
                    m.Invoke(mb, null);
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        #endregion
    }
}

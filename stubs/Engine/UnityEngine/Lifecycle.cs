// Stands in for the engine's calling of script magic methods (Awake, Start, Update, FixedUpdate, OnDestroy) and messages, found by name as Unity does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        // the script's method of that name with no parameter, or null
        internal static MethodInfo Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethod(name, Flags, null, Type.EmptyTypes, null);
                if (found != null) break;
            }
            cache[(type, name)] = found;
            return found;
        }

        // calls a magic method if the script has one; an exception is logged and the frame goes on, as in Unity
        internal static void Call(Behaviour b, string name)
        {
            MethodInfo m = Find(b.GetType(), name);
            if (m == null) return;
            try
            {
                m.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        // a behaviour was just added to its GameObject
        internal static void Added(Behaviour b)
        {
            Frame.Track(b);
            if (b.gameObject.activeInHierarchy && b.gameObject.InScene) Wake(b);
        }

        private static void Wake(Behaviour b)
        {
            if (b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (!b.started) Frame.QueueStart(b);
        }

        // the GameObject has just become active in the hierarchy: wake what it and its active children hold
        internal static void Activate(GameObject go)
        {
            if (!go.InScene) return;
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour b) Wake(b);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        // the GameObject has just become inactive in the hierarchy: its scripts' coroutines stop, as in Unity
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components)
                if (c is MonoBehaviour mb) Frame.StopCoroutines(mb);
            foreach (Transform child in go.transform.children)
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }
    }
}

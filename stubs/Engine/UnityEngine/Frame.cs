// Stands in for the engine's player loop and scene (test/host API, not Unity's): Frame.Play(dt) plays one frame, Frame.Reset() empties the scene.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Frame
    {
        private static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<Behaviour> behaviours = new List<Behaviour>();
        private static readonly List<Behaviour> pendingStarts = new List<Behaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> pendingDestroys = new List<Object>();
        private static float fixedTimeLeft;
        // inside Play: a Destroy waits for the end of the frame
        private static bool inFrame;

        #region scene
        internal static void AddRoot(GameObject go)
        {
            if (!roots.Contains(go)) roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        internal static void Track(Behaviour b)
        {
            behaviours.Add(b);
        }

        internal static void QueueStart(Behaviour b)
        {
            if (!pendingStarts.Contains(b)) pendingStarts.Add(b);
        }

        // the scene's GameObjects, parents before children
        internal static List<GameObject> SceneObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject root in roots.ToArray()) AddTree(root, list);
            return list;
        }

        private static void AddTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform c in go.transform.children.ToArray()) AddTree(c.gameObject, list);
        }

        private static bool Runs(Behaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy && b.gameObject.InScene;
        }
        #endregion

        #region play
        /// <summary>Plays one frame of deltaTime seconds: pending Starts, ad answers, FixedUpdate, Update, coroutines, tweens, then the destroys asked for.</summary>
        public static void Play(float deltaTime)
        {
            if (Application.HasQuit) return; // the player has ended
            inFrame = true;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;

            RunStarts();
            AndroidJavaObject.Deliver();

            fixedTimeLeft += deltaTime;
            // Unity limits how many fixed steps one long frame can run, through
            // Time.maximumDeltaTime. This loop has no such cap: it runs FixedUpdate once for each
            // whole fixedDeltaTime in the accumulated time and carries the remainder into the next
            // Play.
            while (fixedTimeLeft >= Time.fixedDeltaTime)
            {
                fixedTimeLeft -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                RunAll("FixedUpdate");
            }
            Time.deltaTime = deltaTime;

            // Only Update runs here. This loop has no LateUpdate pass, which Unity runs each frame
            // after Update and coroutines, so a script's LateUpdate never runs.
            RunAll("Update");
            StepCoroutines();
            try
            {
                DG.Tweening.DOTween.ManualUpdate(deltaTime);
            }
            catch (Exception e)
            {
                Debug.LogException(e); // a tween callback that throws, logged as DOTween does
            }

            foreach (Object o in pendingDestroys.ToArray()) DestroyNow(o);
            pendingDestroys.Clear();
            inFrame = false;
        }

        private static void RunStarts()
        {
            // a Start may add objects whose Start also runs before this frame's Update
            bool ran = true;
            while (ran)
            {
                ran = false;
                foreach (Behaviour b in pendingStarts.ToArray())
                {
                    if (b.destroyed) pendingStarts.Remove(b);
                    if (!Runs(b) || b.started) continue;
                    b.started = true;
                    pendingStarts.Remove(b);
                    ran = true;
                    Lifecycle.Call(b, "Start");
                }
            }
        }

        private static void RunAll(string method)
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (b.started && Runs(b)) Lifecycle.Call(b, method);
        }

        /// <summary>Empties the scene: destroys every object, drops pending Starts, coroutines and tweens, Time back to 0, Resources registrations and the ad bridge cleared.</summary>
        public static void Reset()
        {
            inFrame = false;
            Application.HasQuit = false;
            foreach (GameObject go in roots.ToArray()) DestroyNow(go);
            roots.Clear();
            behaviours.Clear();
            pendingStarts.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            fixedTimeLeft = 0f;
            Time.Reset();
            Debug.ExceptionCount = 0;
            Debug.LastException = null;
            Resources.ClearRegistered();
            AndroidJavaObject.Reset();
            DG.Tweening.DOTween.KillAll();
        }
        #endregion

        #region coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            coroutines.Add(co);
            co.Step();
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == owner) co.done = true;
        }

        private static void StepCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && Time.frameCount >= co.resumeFrame) co.Step();
                if (co.done) coroutines.Remove(co);
            }
        }
        #endregion

        #region destroy
        internal static void Destroy(Object obj)
        {
            if (ReferenceEquals(obj, null)) return;
            if (inFrame)
            {
                if (!pendingDestroys.Contains(obj)) pendingDestroys.Add(obj);
            }
            else DestroyNow(obj);
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                // Unity calls OnDisable on an active behaviour before its OnDestroy. This stub
                // sends no OnDisable, and never sends OnEnable either. It only stops coroutines
                // here and calls OnDestroy in Forget.
                if (go.activeInHierarchy && go.InScene) Lifecycle.Deactivate(go);
                DestroyTree(go);
                if (go.transform.parentTrans != null) go.transform.parentTrans.children.Remove(go.transform);
                go.transform.parentTrans = null;
                roots.Remove(go);
            }
            else if (obj is Transform t)
            {
                DestroyNow(t.gameObject);
            }
            else if (obj is Component c)
            {
                Forget(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToArray()) Forget(c);
            go.destroyed = true;
        }

        private static void Forget(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.awoken) Lifecycle.Call(b, "OnDestroy");
                if (b is MonoBehaviour mb) StopCoroutines(mb);
                behaviours.Remove(b);
                pendingStarts.Remove(b);
            }
            c.destroyed = true;
        }
        #endregion
    }
}

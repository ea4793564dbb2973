// Stands in for UnityEngine.AndroidJavaObject: the game's Android activity with the ad SDK. Call("LoadAD") answers OnAdLoad on the next frame;
// Call("PlayAD") on a loaded ad answers OnReward, OnVideoComplete, OnADClose on the next frame and uses the ad up. Answers go by method name
// to the scene's active objects, as the SDK's UnitySendMessage does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        // the one activity of the app
        internal static readonly AndroidJavaObject Activity = new AndroidJavaObject();
        // each answer with the frame it was asked in
        private static readonly List<(int frame, string message)> pending = new List<(int, string)>();
        private static bool adLoaded;

        internal AndroidJavaObject()
        {
        }

        public void Call(string methodName)
        {
            if (this != Activity) throw new InvalidOperationException("java.lang.NoSuchMethodError: " + methodName);
            switch (methodName)
            {
                case "LoadAD":
                    Answer("OnAdLoad");
                    break;
                case "PlayAD":
                    if (!adLoaded)
                    {
                        Debug.Log("AD SDK: no ad loaded to play");
                        break;
                    }
                    adLoaded = false;
                    Answer("OnReward");
                    Answer("OnVideoComplete");
                    Answer("OnADClose");
                    break;
                default:
                    throw new InvalidOperationException("java.lang.NoSuchMethodError: " + methodName);
            }
        }

        private static void Answer(string message)
        {
            pending.Add((Time.frameCount, message));
        }

        // called by the frame: the answers to calls made before this frame reach the game
        internal static void Deliver()
        {
            List<(int frame, string message)> due = pending.FindAll(p => p.frame < Time.frameCount);
            pending.RemoveAll(p => p.frame < Time.frameCount);
            foreach ((int frame, string message) in due)
            {
                if (message == "OnAdLoad") adLoaded = true;
                UnitySendMessage(message);
            }
        }

        private static void UnitySendMessage(string methodName)
        {
            foreach (GameObject go in Frame.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !c.destroyed) Lifecycle.Call(mb, methodName);
            }
        }

        internal static void Reset()
        {
            pending.Clear();
            adLoaded = false;
        }
    }
}

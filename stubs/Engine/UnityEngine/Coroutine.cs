// Stands in for UnityEngine.Coroutine: a running IEnumerator of a MonoBehaviour; each yield (the game's are "yield return null") resumes on the next frame.
using System;
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        internal bool done;
        // the frame from which it runs on
        internal int resumeFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        // runs the routine on to its next yield; an exception is logged and stops it, as in Unity
        internal void Step()
        {
            try
            {
                done = !routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                done = true;
            }
            resumeFrame = Time.frameCount + 1;
        }
    }
}

// Stands in for UnityEngine.Coroutine: a running IEnumerator of a MonoBehaviour, stepped by the frame (nested IEnumerators and Coroutines wait in place).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator Root;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        private int resumeFrame;
        private float resumeTime;
        private bool atEndOfFrame;
        private Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            Root = routine;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            stack.Clear();
        }

        internal bool Ready(bool endOfFramePhase)
        {
            if (endOfFramePhase != atEndOfFrame || Time.frameCount < resumeFrame || Time.time < resumeTime) return false;
            return waitFor == null || waitFor.done;
        }

        // runs the routine on to its next yield that waits
        internal void Step()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (done) return;
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                object y = top.Current;
                resumeTime = 0f;
                atEndOfFrame = false;
                waitFor = null;
                resumeFrame = Frame.NextFrame;
                if (y is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                if (y is Coroutine other)
                {
                    if (other.done) continue;
                    waitFor = other;
                    resumeFrame = 0;
                }
                else if (y is WaitForSeconds wait)
                {
                    resumeTime = Time.time + wait.seconds;
                }
                else if (y is WaitForEndOfFrame)
                {
                    atEndOfFrame = true;
                    if (Frame.InFrame && !Frame.InEndOfFrame) resumeFrame = Time.frameCount;
                }
                return;
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}

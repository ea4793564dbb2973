// Stands in for DOTween's Tween: the base of tweeners and sequences: callbacks, loops, ease, playing, completing and killing.
using System;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public TweenCallback onUpdate;
        public TweenCallback onComplete;

        internal float duration;
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        internal bool isSequenced;
        internal bool active = true;
        internal bool playing = true;
        internal bool started;
        internal bool completed;
        internal float elapsed;
        internal int lastLoop = -1;

        /// <summary> Length of all loops; an infinite loop never ends. </summary>
        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

        public Tween Play()
        {
            playing = true;
            return this;
        }

        public bool IsComplete()
        {
            return completed;
        }

        /// <summary> Stops the tween; with complete it first jumps to its end and completes. </summary>
        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete && !completed && loops >= 0)
                Goto(FullDuration);
            active = false;
        }

        /// <summary> Captures start values the first time the tween plays. </summary>
        internal abstract void Startup();

        /// <summary> Sets the values at a position inside one loop. </summary>
        internal abstract void Apply(float position, int loop);

        /// <summary> A tween whose target was destroyed stops. </summary>
        internal virtual bool TargetGone()
        {
            return false;
        }

        /// <summary> Moves to a time counted over all loops: values, onUpdate, and onComplete once at the end. </summary>
        internal void Goto(float time)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            float full = FullDuration;
            if (time > full) time = full;
            if (time < 0) time = 0;
            int loop;
            float position;
            if (duration <= 0)
            {
                loop = 0;
                position = 0;
            }
            else if (time >= full)
            {
                loop = loops - 1;
                position = duration;
            }
            else
            {
                loop = (int)(time / duration);
                position = time - loop * duration;
            }
            Apply(position, loop);
            lastLoop = loop;
            if (onUpdate != null) onUpdate();
            if (!completed && time >= full)
            {
                completed = true;
                if (onComplete != null) onComplete();
            }
        }

        /// <summary> One frame of a tween that plays on its own (not inside a sequence). </summary>
        internal void Step(float deltaTime)
        {
            if (!active || !playing) return;
            if (TargetGone())
            {
                active = false;
                return;
            }
            elapsed += deltaTime;
            Goto(elapsed);
            if (completed) active = false;
        }

        internal static float Evaluate(Ease ease, float ratio)
        {
            switch (ease)
            {
                case Ease.Linear: return ratio;
                case Ease.InSine: return 1 - (float)Math.Cos(ratio * Math.PI / 2);
                case Ease.InCirc: return 1 - (float)Math.Sqrt(Math.Max(0, 1 - ratio * ratio));
                case Ease.OutCirc: return (float)Math.Sqrt(Math.Max(0, 1 - (ratio - 1) * (ratio - 1)));
                default: return ratio * (2 - ratio);
            }
        }
    }
}

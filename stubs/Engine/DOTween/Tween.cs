// Stands in for DOTween's Tween: the base of tweeners and sequences: callbacks, loops, ease, completing and killing.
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
        internal bool completed;
        internal float elapsed;

        /// <summary> Length of all loops; an infinite loop never ends. </summary>
        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

        /// <summary> Tweens play from their creation, so this only hands the tween back. </summary>
        public Tween Play()
        {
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

        /// <summary> Sets the values at a position inside one loop. </summary>
        internal abstract void Apply(float position);

        /// <summary> A tween whose target was destroyed stops. </summary>
        internal virtual bool TargetGone()
        {
            return false;
        }

        /// <summary> Moves to a time counted over all loops: values, onUpdate, and onComplete once at the end. </summary>
        internal void Goto(float time)
        {
            float full = FullDuration;
            if (time > full) time = full;
            if (time < 0) time = 0;
            float position;
            if (duration <= 0) position = 0;
            else if (time >= full) position = duration;
            else position = time % duration;
            Apply(position);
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
            if (!active) return;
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

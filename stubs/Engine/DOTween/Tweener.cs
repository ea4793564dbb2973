// Stands in for DOTween's Tweener: moves one value of a target from where it is when the tween starts to an end value.
using System;

namespace DG.Tweening
{
    public class Tweener : Tween
    {
        private readonly UnityEngine.Object target;
        private readonly bool hasTarget;
        private readonly Func<Action<float>> setup;
        private Action<float> setter;

        /// <summary> setup runs when the tween starts: it captures the start value and gives the setter of an eased ratio. </summary>
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> setup)
        {
            this.target = target;
            hasTarget = !ReferenceEquals(target, null);
            this.duration = duration < 0 ? 0 : duration;
            this.setup = setup;
            DOTween.Add(this);
        }

        internal override void Apply(float position)
        {
            if (TargetGone()) return;
            if (setter == null) setter = setup();
            float ratio = duration > 0 ? position / duration : 1;
            setter(Evaluate(ease, ratio));
        }

        internal override bool TargetGone()
        {
            return hasTarget && target == null;
        }
    }
}

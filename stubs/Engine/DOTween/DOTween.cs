// Stands in for DOTween's static DOTween class: makes sequences and the alpha tween; the frame plays every live tween (ManualUpdate) and Frame.Reset kills them all.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            tweens.Add(t);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary> Moves the alpha of a color read by getter and written by setter. </summary>
        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return new Tweener(null, duration, () =>
            {
                float from = getter().a;
                return r =>
                {
                    Color c = getter();
                    c.a = from + (endValue - from) * r;
                    setter(c);
                };
            });
        }

        /// <summary> Plays one frame of every tween that plays on its own; tweens made during it start on the next. </summary>
        internal static void ManualUpdate(float deltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.isSequenced) continue;
                t.Step(deltaTime);
            }
            tweens.RemoveAll(t => !t.active || t.isSequenced);
        }

        internal static void KillAll()
        {
            foreach (Tween t in tweens) t.active = false;
            tweens.Clear();
        }
    }
}

// Stands in for DOTween's DOTweenModuleUI: the UI tweens the game calls (Image fill, Text typing).
using System;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            if (endValue > 1) endValue = 1;
            else if (endValue < 0) endValue = 0;
            return new Tweener(target, duration, () =>
            {
                float from = target.fillAmount;
                return r => target.fillAmount = from + (endValue - from) * r;
            });
        }

        /// <summary> Types the end text over the start text, character by character. </summary>
        public static Tweener DOText(this Text target, string endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                string from = target.text ?? "";
                string to = endValue ?? "";
                return r =>
                {
                    int n = (int)Math.Round(to.Length * Math.Clamp(r, 0f, 1f));
                    target.text = to.Substring(0, n) + (from.Length > n ? from.Substring(n) : "");
                };
            });
        }
    }
}

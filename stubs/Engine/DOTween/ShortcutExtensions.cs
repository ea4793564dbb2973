// Stands in for DOTween's ShortcutExtensions: the Transform tweens the game calls (move, local move, scale, rotate).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// DOTween's DOMove also takes an optional snapping flag. This stub has none and never
        /// rounds, and the same holds for DOMoveX, DOLocalMoveX and DOLocalMoveY here.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.position;
                return r => target.position = Lerp(from, endValue, r, false);
            });
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.position.x;
                return r =>
                {
                    Vector3 p = target.position;
                    p.x = Lerp(from, endValue, r, false);
                    target.position = p;
                };
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.position.y;
                return r =>
                {
                    Vector3 p = target.position;
                    p.y = Lerp(from, endValue, r, snapping);
                    target.position = p;
                };
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return r => target.localPosition = Lerp(from, endValue, r, snapping);
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localPosition.x;
                return r =>
                {
                    Vector3 p = target.localPosition;
                    p.x = Lerp(from, endValue, r, false);
                    target.localPosition = p;
                };
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localPosition.y;
                return r =>
                {
                    Vector3 p = target.localPosition;
                    p.y = Lerp(from, endValue, r, false);
                    target.localPosition = p;
                };
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return r => target.localScale = Lerp(from, endValue, r, false);
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary> Turns the world rotation to the given euler angles by the shortest way. </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            // DOTween's DORotate also takes a RotateMode, Fast by default. This stub has none and
            // always slerps from the start rotation along the shorter arc.
            return new Tweener(target, duration, () =>
            {
                Quaternion from = target.rotation;
                Quaternion to = Quaternion.Euler(endValue);
                return r => target.rotation = Slerp(from, to, r);
            });
        }

        public static Tweener DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Quaternion from = target.localRotation;
                return r => target.localRotation = Slerp(from, endValue, r);
            });
        }

        #region interpolation
        private static float Lerp(float a, float b, float r, bool snapping)
        {
            float v = a + (b - a) * r;
            return snapping ? (float)Math.Round(v) : v;
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float r, bool snapping)
        {
            return new Vector3(Lerp(a.x, b.x, r, snapping), Lerp(a.y, b.y, r, snapping), Lerp(a.z, b.z, r, snapping));
        }

        private static Quaternion Slerp(Quaternion a, Quaternion b, float r)
        {
            double dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            float sign = 1;
            if (dot < 0)
            {
                dot = -dot;
                sign = -1;
            }
            double wa, wb;
            if (dot > 0.9995)
            {
                wa = 1 - r;
                wb = r;
            }
            else
            {
                double theta = Math.Acos(dot);
                double sin = Math.Sin(theta);
                wa = Math.Sin((1 - r) * theta) / sin;
                wb = Math.Sin(r * theta) / sin;
            }
            wb *= sign;
            double x = wa * a.x + wb * b.x, y = wa * a.y + wb * b.y, z = wa * a.z + wb * b.z, w = wa * a.w + wb * b.w;
            double len = Math.Sqrt(x * x + y * y + z * z + w * w);
            if (len < 1e-9) return b;
            return new Quaternion((float)(x / len), (float)(y / len), (float)(z / len), (float)(w / len));
        }
        #endregion
    }
}

// Stands in for UnityEngine.BoxCollider2D: an axis-aligned box collider, hit by Physics2D.RaycastAll.
namespace UnityEngine
{
    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        // the distance along the ray (dir normalised) at which it enters the box, or -1
        internal float Intersect(Vector2 origin, Vector2 dir, float maxDistance)
        {
            Vector3 scale = transform.lossyScale;
            Vector2 center = transform.TransformPoint(offset);
            float hx = Mathf.Abs(size.x * scale.x) / 2f, hy = Mathf.Abs(size.y * scale.y) / 2f;
            float tMin = 0f, tMax = maxDistance;
            if (!Slab(origin.x, dir.x, center.x - hx, center.x + hx, ref tMin, ref tMax)) return -1f;
            if (!Slab(origin.y, dir.y, center.y - hy, center.y + hy, ref tMin, ref tMax)) return -1f;
            return tMin;
        }

        private static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax)
        {
            if (System.Math.Abs(d) < 1E-9f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (t1 > t2) (t1, t2) = (t2, t1);
            tMin = System.Math.Max(tMin, t1);
            tMax = System.Math.Min(tMax, t2);
            return tMin <= tMax;
        }
    }
}

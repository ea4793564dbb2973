// Stands in for UnityEngine.BoxCollider2D: an axis-aligned box collider (size, offset from its transform), hit by Physics2D.RaycastAll.
namespace UnityEngine
{
    public sealed class BoxCollider2D : Behaviour
    {
        public Vector2 size = new Vector2(1f, 1f);
        public Vector2 offset;

        // whether the ray (dir normalised) enters the box within maxDistance
        internal bool Hit(Vector2 origin, Vector2 dir, float maxDistance)
        {
            Vector3 scale = transform.lossyScale;
            Vector2 center = transform.TransformPoint(offset);
            float hx = Mathf.Abs(size.x * scale.x) / 2f, hy = Mathf.Abs(size.y * scale.y) / 2f;
            float tMin = 0f, tMax = maxDistance;
            return Slab(origin.x, dir.x, center.x - hx, center.x + hx, ref tMin, ref tMax)
                && Slab(origin.y, dir.y, center.y - hy, center.y + hy, ref tMin, ref tMax);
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

// Stands in for UnityEngine.Physics2D: RaycastAll over the scene's active BoxCollider2Ds.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
        {
            Vector2 dir = direction.normalized;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (GameObject go in Frame.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (BoxCollider2D box in go.GetComponents<BoxCollider2D>())
                {
                    if (!box.enabled) continue;
                    float d = box.Intersect(origin, dir, distance);
                    if (d >= 0f) hits.Add(new RaycastHit2D(box, origin + dir * d, d));
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
    }

    public struct RaycastHit2D
    {
        private readonly Collider2D hitCollider;

        internal RaycastHit2D(Collider2D collider, Vector2 point, float distance)
        {
            hitCollider = collider;
            this.point = point;
            this.distance = distance;
        }

        public Collider2D collider
        {
            get { return hitCollider; }
        }

        public Transform transform
        {
            get { return hitCollider == null ? null : hitCollider.transform; }
        }

        public Vector2 point { get; }
        public float distance { get; }
    }
}

// Stands in for UnityEngine.Physics2D: RaycastAll over the scene's active BoxCollider2Ds.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
        {
            Vector2 dir = direction.normalized;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (GameObject go in Frame.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (c is BoxCollider2D box && box.enabled && box.Hit(origin, dir, distance)) hits.Add(new RaycastHit2D(box));
            }
            // Hits come in scene order, not sorted by increasing distance as in Unity.
            return hits.ToArray();
        }
    }
}

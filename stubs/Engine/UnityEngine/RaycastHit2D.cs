// Stands in for UnityEngine.RaycastHit2D: what a 2D ray hit.
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        private readonly BoxCollider2D hitCollider;

        internal RaycastHit2D(BoxCollider2D collider)
        {
            hitCollider = collider;
        }

        public BoxCollider2D collider
        {
            get { return hitCollider; }
        }
    }
}

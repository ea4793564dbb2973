// Stands in for UnityEngine.Collider2D: a 2D collider with an offset from its transform.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
    }
}

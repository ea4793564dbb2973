// Stands in for UnityEngine.SpriteRenderer: draws a sprite, optionally flipped.
namespace UnityEngine
{
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public bool flipX;
    }
}

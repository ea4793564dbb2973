// Stands in for UnityEngine.SpriteRenderer: draws a sprite with a colour, optionally flipped.
namespace UnityEngine
{
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }
}

// Stands in for UnityEngine.U2D.SpriteAtlas: a sprite sheet; GetSprite(name) gives a blank sprite of that name (there is no art here).
namespace UnityEngine.U2D
{
    public sealed class SpriteAtlas : Object
    {
        public Sprite GetSprite(string name)
        {
            return new Sprite { name = name };
        }
    }
}

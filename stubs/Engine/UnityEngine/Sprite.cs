// Stands in for UnityEngine.Sprite: an image asset (a blank placeholder, there is no art here).
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
    }
}

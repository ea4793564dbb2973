// Stands in for UnityEngine.Renderer: what draws a GameObject, with its sorting.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }
}

// Stands in for UnityEngine.Canvas: the root of a UI, with the camera it renders through.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera;
    }
}

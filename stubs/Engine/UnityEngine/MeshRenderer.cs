// Stands in for UnityEngine.MeshRenderer: draws a mesh (a Spine skeleton here).
namespace UnityEngine
{
    public sealed class MeshRenderer : Renderer
    {
    }
}

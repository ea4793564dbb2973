// Stands in for UnityEngine.UI.MaskableGraphic: a Graphic a mask can clip.
namespace UnityEngine.UI
{
    public class MaskableGraphic : Graphic
    {
    }
}

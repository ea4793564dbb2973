// Stands in for UnityEngine.UI.Graphic: a UI element drawn with a colour and material.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        /// <summary>
        /// An unset material stays null here; Unity returns the default material.
        /// </summary>
        public Material material;
    }
}

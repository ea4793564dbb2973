// Stands in for UnityEngine.UI.Outline: the outline effect of a UI text, with its colour.
namespace UnityEngine.UI
{
    public class Outline : MonoBehaviour
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
    }
}

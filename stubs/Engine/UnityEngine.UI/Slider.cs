// Stands in for UnityEngine.UI.Slider: a value between minValue and maxValue.
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        public float minValue = 0f;
        public float maxValue = 1f;
        [SerializeField] private float m_Value;

        public float value
        {
            get { return m_Value; }
            set
            {
                m_Value = Mathf.Clamp(value, minValue, maxValue);
            }
        }
    }
}

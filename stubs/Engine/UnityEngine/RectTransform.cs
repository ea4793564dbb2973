// Stands in for UnityEngine.RectTransform: a UI transform with a size; its anchored position is its local position.
using System;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        [SerializeField] private Vector2 m_SizeDelta = new Vector2(100f, 100f);
        [SerializeField] private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform()
        {
        }

        // UI components live on a RectTransform, as their RequireComponent says in Unity
        internal static bool Needs(Type componentType)
        {
            return typeof(UI.Graphic).IsAssignableFrom(componentType) || typeof(UI.Selectable).IsAssignableFrom(componentType)
                || typeof(Canvas).IsAssignableFrom(componentType);
        }

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        public Vector2 pivot
        {
            get { return m_Pivot; }
            set { m_Pivot = value; }
        }

        public Rect rect
        {
            get { return new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y); }
        }
    }
}

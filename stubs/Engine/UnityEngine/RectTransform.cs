// Stands in for UnityEngine.RectTransform: a UI transform of the size a new one has in Unity (100 x 100, centred); its anchored position is its local position.
using System;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        internal RectTransform()
        {
        }

        // UI components live on a RectTransform, as their RequireComponent says in Unity
        internal static bool Needs(Type componentType)
        {
            return typeof(UI.Graphic).IsAssignableFrom(componentType) || typeof(UI.Button).IsAssignableFrom(componentType)
                || typeof(UI.Slider).IsAssignableFrom(componentType) || typeof(UI.Toggle).IsAssignableFrom(componentType)
                || typeof(Canvas).IsAssignableFrom(componentType);
        }

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Rect rect
        {
            get { return new Rect(-50f, -50f, 100f, 100f); }
        }
    }
}

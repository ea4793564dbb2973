// Stands in for UnityEngine.RectTransformUtility: screen/world/rect-local conversions through a camera.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam.WorldToScreenPoint(worldPoint);
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            float depth = cam.transform.InverseTransformPoint(rect.position).z;
            localPoint = rect.InverseTransformPoint(cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, depth)));
            // This always returns true. Unity returns false when the screen ray misses the
            // rectangle's plane.
            return true;
        }
    }
}

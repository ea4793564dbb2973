// Stands in for UnityEngine.Camera: a camera looking down +z, orthographic or perspective, mapping world points to the screen and back.
using System;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public DepthTextureMode depthTextureMode;

        // half the view's height and width at a distance in front of the camera
        private Vector2 HalfView(float depth)
        {
            float halfH = orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            return new Vector2(halfH * Screen.width / Screen.height, halfH);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.InverseTransformPoint(position);
            Vector2 half = HalfView(p.z);
            return new Vector3((p.x + half.x) / (2f * half.x) * Screen.width, (p.y + half.y) / (2f * half.y) * Screen.height, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfView(position.z);
            Vector3 p = new Vector3(position.x / Screen.width * 2f * half.x - half.x, position.y / Screen.height * 2f * half.y - half.y, position.z);
            return transform.TransformPoint(p);
        }
    }

    public enum DepthTextureMode
    {
        Depth = 1
    }
}

// Stands in for UnityEngine.Touch: one finger on the screen (Input has none here), with its phase.
namespace UnityEngine
{
    public struct Touch
    {
        public TouchPhase phase { get; }
        public Vector2 position { get; }
        public Vector2 deltaPosition { get; }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Ended = 3
    }
}

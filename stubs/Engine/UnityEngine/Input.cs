// Stands in for UnityEngine.Input: no touch screen here, so no touches.
namespace UnityEngine
{
    public static class Input
    {
        private static readonly Touch[] none = new Touch[0];

        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch[] touches
        {
            get { return none; }
        }
    }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }
}

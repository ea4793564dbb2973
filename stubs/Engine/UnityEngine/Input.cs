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
}

// Stands in for UnityEngine.Screen: a portrait phone screen.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; } = 1080;
        public static int height { get; } = 1920;

        public static Rect safeArea
        {
            get { return new Rect(0f, 0f, width, height); }
        }
    }
}

// Stands in for UnityEngine.TextAsset: a text file loaded from Resources.
namespace UnityEngine
{
    public sealed class TextAsset : Object
    {
        private readonly string content;

        internal TextAsset(string text)
        {
            content = text;
        }

        public string text
        {
            get { return content; }
        }
    }
}

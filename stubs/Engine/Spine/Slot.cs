// Stands in for Spine's Slot: a named draw slot of a skeleton with its tint and its current attachment.
namespace Spine
{
    public class Slot
    {
        internal readonly string name;
        internal float r = 1, g = 1, b = 1, a = 1;
        internal Attachment attachment;

        internal Slot(string name)
        {
            this.name = name;
        }
    }
}

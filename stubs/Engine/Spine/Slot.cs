// Stands in for Spine's Slot: a named draw slot of a skeleton with its tint and its current attachment.
namespace Spine
{
    public class Slot
    {
        internal readonly string name;

        internal Slot(string name)
        {
            this.name = name;
        }
    }
}

// Stands in for Spine's Attachment: a named image a slot can show.
namespace Spine
{
    public class Attachment
    {
        internal readonly string name;

        internal Attachment(string name)
        {
            this.name = name;
        }
    }
}

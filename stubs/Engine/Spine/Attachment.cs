// Stands in for Spine's Attachment: a named image a slot can show (there is no image here).
namespace Spine
{
    public class Attachment
    {
        internal Attachment()
        {
        }
    }
}

// Stands in for Spine's Skin: a set of attachments by slot index and attachment name (its name is not kept: nothing reads it).
using System.Collections.Generic;

namespace Spine
{
    public class Skin
    {
        private readonly Dictionary<(int, string), Attachment> attachments = new Dictionary<(int, string), Attachment>();

        public Skin(string name)
        {
        }

        public void SetAttachment(int slotIndex, string name, Attachment attachment)
        {
            attachments[(slotIndex, name)] = attachment;
        }

        /// <summary> Adds every attachment of the other skin. </summary>
        public void CopySkin(Skin skin)
        {
            foreach (var pair in skin.attachments)
                attachments[pair.Key] = pair.Value;
        }

        internal Attachment GetAttachment(int slotIndex, string name)
        {
            attachments.TryGetValue((slotIndex, name), out Attachment attachment);
            return attachment;
        }
    }
}

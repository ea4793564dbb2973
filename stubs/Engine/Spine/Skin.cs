// Stands in for Spine's Skin: a named set of attachments by slot index and attachment name.
using System.Collections.Generic;

namespace Spine
{
    public class Skin
    {
        private readonly string name;
        private readonly Dictionary<(int, string), Attachment> attachments = new Dictionary<(int, string), Attachment>();

        public Skin(string name)
        {
            this.name = name;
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
            Attachment attachment;
            attachments.TryGetValue((slotIndex, name), out attachment);
            return attachment;
        }
    }
}

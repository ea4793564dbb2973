// Stands in for Spine's Skeleton: bones, slots, skin and flip of one skeleton instance; bones and slots the game names are made on first look-up.
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        private readonly SkeletonData data;
        private readonly Dictionary<string, Bone> bones = new Dictionary<string, Bone>();
        private readonly List<Slot> slots = new List<Slot>();
        private Skin skin;

        public Skeleton(SkeletonData data)
        {
            this.data = data;
        }

        public SkeletonData Data { get { return data; } }

        public bool FlipX { get; set; }

        public Skin Skin
        {
            get { return skin; }
            set { skin = value; }
        }

        public Bone FindBone(string boneName)
        {
            if (boneName == null) return null;
            Bone bone;
            if (!bones.TryGetValue(boneName, out bone))
            {
                bone = new Bone(boneName);
                bones.Add(boneName, bone);
            }
            return bone;
        }

        public int FindSlotIndex(string slotName)
        {
            if (slotName == null) return -1;
            for (int i = 0; i < slots.Count; i++)
                if (slots[i].name == slotName) return i;
            slots.Add(new Slot(slotName));
            return slots.Count - 1;
        }

        public Slot FindSlot(string slotName)
        {
            int index = FindSlotIndex(slotName);
            return index < 0 ? null : slots[index];
        }

        /// <summary> From the skin, else the default skin. </summary>
        public Attachment GetAttachment(string slotName, string attachmentName)
        {
            int slotIndex = FindSlotIndex(slotName);
            if (slotIndex < 0 || attachmentName == null) return null;
            Attachment attachment = skin == null ? null : skin.GetAttachment(slotIndex, attachmentName);
            if (attachment == null) attachment = data.defaultSkin.GetAttachment(slotIndex, attachmentName);
            if (attachment == null)
            {
                attachment = new Attachment(attachmentName);
                data.defaultSkin.SetAttachment(slotIndex, attachmentName, attachment);
            }
            return attachment;
        }

        public void SetAttachment(string slotName, string attachmentName)
        {
            Slot slot = FindSlot(slotName);
            if (slot == null) return;
            slot.attachment = attachmentName == null ? null : GetAttachment(slotName, attachmentName);
        }
    }
}

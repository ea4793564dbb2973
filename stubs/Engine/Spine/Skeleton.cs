// Stands in for Spine's Skeleton: bones, slots, skin and flip of one skeleton instance; bones and slots the game names are made on first look-up.
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        private readonly SkeletonData data;
        private readonly Dictionary<string, Bone> bones = new Dictionary<string, Bone>();
        private readonly List<Slot> slots = new List<Slot>();

        public Skeleton(SkeletonData data)
        {
            this.data = data;
        }

        public SkeletonData Data { get { return data; } }

        public bool FlipX { get; set; }

        public Skin Skin { get; set; }

        public Bone FindBone(string boneName)
        {
            if (!bones.TryGetValue(boneName, out Bone bone))
            {
                bone = new Bone();
                bones.Add(boneName, bone);
            }
            return bone;
        }

        public int FindSlotIndex(string slotName)
        {
            for (int i = 0; i < slots.Count; i++)
                if (slots[i].name == slotName) return i;
            slots.Add(new Slot(slotName));
            return slots.Count - 1;
        }

        public Slot FindSlot(string slotName)
        {
            return slots[FindSlotIndex(slotName)];
        }

        /// <summary> From the skin, else the default skin (made there on first look-up). </summary>
        public Attachment GetAttachment(string slotName, string attachmentName)
        {
            int slotIndex = FindSlotIndex(slotName);
            Attachment attachment = Skin == null ? null : Skin.GetAttachment(slotIndex, attachmentName);
            if (attachment == null) attachment = data.defaultSkin.GetAttachment(slotIndex, attachmentName);
            if (attachment == null)
            {
                attachment = new Attachment();
                data.defaultSkin.SetAttachment(slotIndex, attachmentName, attachment);
            }
            return attachment;
        }

        public void SetAttachment(string slotName, string attachmentName)
        {
            GetAttachment(slotName, attachmentName);
        }
    }
}

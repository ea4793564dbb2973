// Stands in for Spine's SkeletonData: a skeleton's animations and skins; with no exported data, every animation the game names exists and lasts one second.
using System.Collections.Generic;

namespace Spine
{
    public class SkeletonData
    {
        /// <summary> Length of every animation, as there is no skeleton data to read it from. </summary>
        internal const float AnimationDuration = 1f;

        private readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();
        internal readonly Skin defaultSkin = new Skin("default");

        public Animation FindAnimation(string animationName)
        {
            // A missing name makes a one-second animation here; Spine returns null.
            if (!animations.TryGetValue(animationName, out Animation animation))
            {
                animation = new Animation(animationName, AnimationDuration);
                animations.Add(animationName, animation);
            }
            return animation;
        }

        public Skin FindSkin(string skinName)
        {
            return skinName == "default" ? defaultSkin : null;
        }
    }
}

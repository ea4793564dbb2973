// Stands in for Spine's AnimationStateData: ties an AnimationState to the skeleton data it plays.
namespace Spine
{
    public class AnimationStateData
    {
        private readonly SkeletonData skeletonData;

        public AnimationStateData(SkeletonData skeletonData)
        {
            this.skeletonData = skeletonData;
        }

        public SkeletonData SkeletonData { get { return skeletonData; } }
    }
}

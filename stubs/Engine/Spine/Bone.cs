// Stands in for Spine's Bone: a named point of a skeleton; with no skeleton data every bone sits at the skeleton's origin (see SkeletonExtensions.GetWorldPosition).
namespace Spine
{
    public class Bone
    {
        internal Bone()
        {
        }
    }
}

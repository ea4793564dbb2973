// Stands in for Spine's Bone: a named point of a skeleton; with no skeleton data every bone sits at the skeleton's origin.
namespace Spine
{
    public class Bone
    {
        internal readonly string name;

        internal Bone(string name)
        {
            this.name = name;
        }
    }
}

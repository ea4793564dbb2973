// Stands in for Spine's Animation: a named animation of a skeleton and its length.
namespace Spine
{
    public class Animation
    {
        private readonly string name;
        internal readonly float duration;

        internal Animation(string name, float duration)
        {
            this.name = name;
            this.duration = duration;
        }

        public string Name { get { return name; } }
    }
}

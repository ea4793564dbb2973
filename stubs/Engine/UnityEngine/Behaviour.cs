// Stands in for UnityEngine.Behaviour: a component that can be enabled or disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        [System.NonSerialized] internal bool awoken;
        [System.NonSerialized] internal bool started;
        public bool enabled = true;
    }
}

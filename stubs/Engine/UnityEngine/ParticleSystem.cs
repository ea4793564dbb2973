// Stands in for UnityEngine.ParticleSystem: an effect that plays and stops (nothing is drawn).
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}

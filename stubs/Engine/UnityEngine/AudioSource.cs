// Stands in for UnityEngine.AudioSource: plays a clip (Play and PlayOneShot set isPlaying, there being no clip length to end it; Pause clears it).
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null) isPlaying = true;
        }
    }
}

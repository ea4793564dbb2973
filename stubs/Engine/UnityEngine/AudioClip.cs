// Stands in for UnityEngine.AudioClip: a sound asset (a blank placeholder, there is no audio here).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
    }
}

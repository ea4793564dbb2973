// Stands in for Spine-Unity's SkeletonExtensions: bone world positions in the scene; slot tints (nothing is drawn).
using UnityEngine;

namespace Spine.Unity
{
    public static class SkeletonExtensions
    {
        /// <summary> The bone's place in the scene (a bone of a skeleton without data sits at its origin). </summary>
        public static Vector3 GetWorldPosition(this Bone bone, Transform spineGameObjectTransform)
        {
            return spineGameObjectTransform.position;
        }

        public static void SetColor(this Slot slot, Color color)
        {
            // no mesh is drawn here: the tint has nothing to colour
        }
    }
}

// Stands in for Spine-Unity's BoneFollower: keeps its object on a named bone of a skeleton.
using UnityEngine;

namespace Spine.Unity
{
    public class BoneFollower : MonoBehaviour
    {
        public string boneName;

        public SkeletonRenderer SkeletonRenderer { get; set; }

        void Update()
        {
            if (SkeletonRenderer == null || string.IsNullOrEmpty(boneName)) return;
            Vector3 pos = SkeletonRenderer.Skeleton.FindBone(boneName).GetWorldPosition(SkeletonRenderer.transform);
            pos.z = transform.position.z;
            transform.position = pos;
        }
    }
}

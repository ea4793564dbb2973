// Stands in for Spine-Unity's SkeletonRenderer: the component that holds a skeleton instance (drawn by the MeshRenderer beside it).
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        [NonSerialized] public Skeleton skeleton;
        [NonSerialized] protected bool valid;

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return skeleton;
            }
        }

        /// <summary> Builds the skeleton; overwrite builds it again. </summary>
        public virtual void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            skeleton = new Skeleton(new SkeletonData());
            valid = true;
        }

        protected virtual void Awake()
        {
            Initialize(false);
        }
    }
}

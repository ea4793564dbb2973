// Stands in for Spine-Unity's SkeletonAnimation: a skeleton with an AnimationState that its Update moves on by deltaTime times timeScale.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : SkeletonRenderer
    {
        [NonSerialized] public Spine.AnimationState state;

        public float timeScale = 1;

        public Spine.AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return state;
            }
        }

        /// <summary> The animation playing on track 0. </summary>
        public string AnimationName
        {
            get
            {
                TrackEntry entry = AnimationState.GetCurrent(0);
                return entry == null ? null : entry.Animation.Name;
            }
        }

        public override void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            base.Initialize(overwrite);
            state = new Spine.AnimationState(new AnimationStateData(skeleton.Data));
        }

        /// <summary> Stops every track. </summary>
        public void ClearState()
        {
            if (state != null) state.ClearTracks();
        }

        void Update()
        {
            state.Update(Time.deltaTime * timeScale);
        }
    }
}

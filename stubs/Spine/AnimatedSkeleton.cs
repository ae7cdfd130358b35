// Stand-in for what Spine's SkeletonAnimation and SkeletonGraphic share: a skeleton's animation state, advanced every frame.
using UnityEngine;

namespace Spine.Unity
{
    public abstract class AnimatedSkeleton : MonoBehaviour
    {
        // Not serialized, so a copy of the component starts with its own state.
        AnimationState animationState;

        /// <summary>
        /// Made on first use; each subclass shows it under Spine's name for it.
        /// </summary>
        protected AnimationState SkeletonState
        {
            get
            {
                if (animationState == null)
                {
                    animationState = new AnimationState();
                }
                return animationState;
            }
        }

        /// <summary>
        /// overwrite true starts again from an empty state: animations and Complete handlers are
        /// dropped.
        /// </summary>
        public void Initialize(bool overwrite)
        {
            if (overwrite)
            {
                animationState = new AnimationState();
            }
        }

        void Update()
        {
            SkeletonState.Update(Time.deltaTime);
        }
    }
}

// Stand-in for Spine's SkeletonAnimation component: a skeleton's animation state, advanced every frame.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        // Not serialized, so a copy of the component starts with its own state.
        AnimationState animationState;

        public AnimationState state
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
        /// Track 0's animation, or null.
        /// </summary>
        public string AnimationName
        {
            get { return state.GetCurrentName(0); }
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

        public void Initialize(bool overwrite, bool quiet)
        {
            Initialize(overwrite);
        }

        void Update()
        {
            state.Update(Time.deltaTime);
        }
    }
}

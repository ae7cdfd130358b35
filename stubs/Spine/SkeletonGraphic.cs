// Stand-in for Spine's SkeletonGraphic UI component: a skeleton's animation state, advanced every frame.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        // Not serialized, so a copy of the component starts with its own state.
        Spine.AnimationState animationState;

        public Spine.AnimationState AnimationState
        {
            get
            {
                if (animationState == null)
                {
                    animationState = new Spine.AnimationState();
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
                animationState = new Spine.AnimationState();
            }
        }

        void Update()
        {
            AnimationState.Update(Time.deltaTime);
        }
    }
}

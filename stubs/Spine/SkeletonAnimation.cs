// Stand-in for Spine's SkeletonAnimation component: an AnimatedSkeleton whose state is `state`, with track 0's AnimationName.
namespace Spine.Unity
{
    public class SkeletonAnimation : AnimatedSkeleton
    {
        public AnimationState state
        {
            get { return SkeletonState; }
        }

        /// <summary>
        /// Track 0's animation, or null.
        /// </summary>
        public string AnimationName
        {
            get { return state.GetCurrentName(0); }
        }

        public void Initialize(bool overwrite, bool quiet)
        {
            Initialize(overwrite);
        }
    }
}

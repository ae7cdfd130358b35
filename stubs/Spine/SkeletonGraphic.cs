// Stand-in for Spine's SkeletonGraphic UI component: an AnimatedSkeleton whose state is `AnimationState`.
namespace Spine.Unity
{
    public class SkeletonGraphic : AnimatedSkeleton
    {
        public Spine.AnimationState AnimationState
        {
            get { return SkeletonState; }
        }
    }
}

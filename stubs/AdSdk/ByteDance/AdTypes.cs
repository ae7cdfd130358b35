// Stand-in for the CSJ (ByteDance) ad types that src's listener interfaces only name as parameters.
namespace ByteDance.Union
{
    public sealed class DrawFeedAd
    {
    }

    public sealed class ExpressAd
    {
    }

    public sealed class FeedAd
    {
    }

    public sealed class InteractionAd
    {
    }

    public sealed class NativeAd
    {
    }

    public sealed class BUSplashAd
    {
    }
}

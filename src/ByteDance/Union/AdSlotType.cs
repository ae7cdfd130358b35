namespace ByteDance.Union
{
    /// <summary>
    /// 广告的类型
    /// </summary>
    public enum AdSlotType
    {
        /// <summary>
        /// Banner广告: 半屏广告，位于视图底部
        /// </summary>
        Banner = 0,
        /// <summary>
        /// 插屏广告: 全屏广告类型。（与原有的插屏接口统一，只显示图片）
        /// </summary>
        InteractionAd = 1,
        /// <summary>
        /// 开屏广告。
        /// </summary>
        Splash = 2,
        /// <summary>
        /// 开屏广告（缓存）。在广告开屏广告请求成功后会立刻发起下一次开屏广告的请求,直到开屏广告请求数达到上限。
        /// </summary>
        CachedSplash = 3,
        /// <summary>
        /// 信息流广告。支持广大开发者自渲染的原生广告。提供渲染好的广告素材，广告创意与开发者的UI风格相匹配。
        /// </summary>
        Feed = 4,
        /// <summary>
        /// 激励视频广告。
        /// </summary>
        RewardVideo = 5,
        /// <summary>
        /// 全屏视频广告（媒体播放结束后跳转落地页）
        /// </summary>
        FullScreenVideo = 6,

        /// <summary>
        /// 沉浸式(图集或视频)广告
        /// </summary>
        DrawFeed = 7,
    }
}

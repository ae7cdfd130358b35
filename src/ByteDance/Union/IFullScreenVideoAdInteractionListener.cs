namespace ByteDance.Union
{
    /// <summary>
    /// 全屏视频广告的交互监听接口。
    /// </summary>
    public interface IFullScreenVideoAdInteractionListener
    {
        /// <summary>
        /// 广告交互事件回调 - 展示
        /// </summary>
        void OnAdShow();
        /// <summary>
        /// 广告交互事件回调 - 点击视频
        /// </summary>
        void OnAdVideoBarClick();
        /// <summary>
        /// 广告交互事件回调 - 关闭
        /// </summary>
        void OnAdClose();
        /// <summary>
        /// 视频广告播放完成回调
        /// </summary>
        void OnVideoComplete();
        /// <summary>
        /// 广告交互事件回调 - 跳过视频
        /// </summary>
        void OnSkippedVideo();
        /// <summary>
        /// 视频广告播放错误的回调
        /// </summary>
        void OnVideoError();
    }
}

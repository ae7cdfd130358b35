namespace ByteDance.Union
{
    /// <summary>
    /// 插全屏视频广告的监听器
    /// </summary>
    public interface IInteractionAdListener
    {
        /// <summary>
        /// 错误回调
        /// </summary>
        /// <param name="code">错误码</param>
        /// <param name="message">错误消息</param>
        void OnError(int code, string message);
        /// <summary>
        /// Called once an interstitial ad has loaded; the ad passed in is the one to show, and
        /// failures arrive through OnError instead.
        /// </summary>
        void OnInteractionAdLoad(InteractionAd ad);
    }
}

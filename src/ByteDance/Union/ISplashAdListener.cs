namespace ByteDance.Union
{
    /// <summary>
    /// 开屏广告的监听器
    /// </summary>
    public interface ISplashAdListener
    {
        /// <summary>
        /// 错误回调
        /// </summary>
        /// <param name="code">错误码</param>
        /// <param name="message">错误消息</param>
        void OnError(int code, string message);

        /// <summary>
        /// 开屏广告拉取成功回调
        /// </summary>
        void OnSplashAdLoad(BUSplashAd ad);
    }
}
